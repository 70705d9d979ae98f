/*
 * Sends JSON requests to paths under PlaygroundSettings' base URL and turns the response body into
 * T with JsonUtility. Post and Get only build the request. Send adds the Accept header, lets the
 * Authorize hook add credentials, awaits the request and throws with the method, URL, error and
 * body when the result is not Success. AuthenticatedBase overrides the hook to add a bearer token,
 * so a subclass picks anonymous or signed-in calls by the base it extends.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using TalbeVik.Settings;
using UnityEngine;
using UnityEngine.Networking;

namespace TalbeVik.Playground.Api
{
    /// <summary>
    /// JSON requests to the Playground service at PlaygroundSettings' base URL; an answer other than
    /// success throws.
    /// </summary>
    internal abstract class PlaygroundBase
    {
        private const string JsonContentType = "application/json";

        protected async Task<T> Post<T>(string path, string json)
        {
            // BaseUrl and path are joined with no separator, so exactly one of them must carry the
            // slash between them.
            using (var request = new UnityWebRequest(PlaygroundSettings.Instance.BaseUrl + path, UnityWebRequest.kHttpVerbPOST))
            {
                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json)) { contentType = JsonContentType };
                request.downloadHandler = new DownloadHandlerBuffer();
                // Awaited inside the using block, so the request is disposed only after its
                // response has been read.
                return await Send<T>(request);
            }
        }

        protected async Task<T> Get<T>(string path)
        {
            using (var request = UnityWebRequest.Get(PlaygroundSettings.Instance.BaseUrl + path))
            {
                return await Send<T>(request);
            }
        }

        protected virtual void Authorize(UnityWebRequest request)
        {
        }

        private async Task<T> Send<T>(UnityWebRequest request)
        {
            request.SetRequestHeader("Accept", JsonContentType);
            Authorize(request);
            await request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                // Get's request also has a buffer download handler (from UnityWebRequest.Get), so
                // the server's error body can be read here for both verbs.
                throw new Exception($"{request.method} {request.url} failed: {request.error} {request.downloadHandler.text}");
            }

            // JsonUtility fills only serializable fields and cannot parse a top-level JSON array
            // as T.
            return JsonUtility.FromJson<T>(request.downloadHandler.text);
        }
    }

    /// <summary>
    /// Requests sent with the signed-in user's token.
    /// </summary>
    internal abstract class AuthenticatedBase : PlaygroundBase
    {
        protected override void Authorize(UnityWebRequest request)
        {
            // The token is read on every request, so a token replaced after sign-in is used by the
            // next call.
            request.SetRequestHeader("Authorization", "Bearer " + PlaygroundCredentials.Instance.UserToken);
        }
    }
}
