/*
 * Wraps the replay endpoints of the service. CreateAsync registers a replay for a package,
 * RecordAsync stores replay json through a two-step presigned upload, and ShowAsync lists a
 * package's replays, all through the Get and Post helpers inherited from AuthenticatedBase.
 * Request and response shapes are nested classes whose field names double as JSON keys for
 * JsonUtility. GetStringAsync stands apart: it is static and fetches any absolute URL with
 * UnityWebRequest, so it uses no instance state.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;

namespace TalbeVik.Playground.Api
{
    internal class Replays : AuthenticatedBase
    {
        /// <summary>
        /// Form field names and the status value sent alongside the upload in RecordAsync.
        /// </summary>
        private const string SuccessActionStatusFieldName = "success_action_status";
        private const string SuccessActionStatusFieldValue = "201";
        private const string FileFieldName = "file";

        public static async Task<string> GetStringAsync(string url)
        {
            // The using block disposes the request even when the failure branch throws.
            using (var request = UnityWebRequest.Get(url))
            {
                await request.SendWebRequest();
                // An error answer is not the text asked for, so it throws as the service's other calls do.
                if (request.result != UnityWebRequest.Result.Success)
                {
                    throw new Exception($"GET {url} failed: {request.error}");
                }

                return request.downloadHandler.text;
            }
        }

        public async Task<CreateResponse> CreateAsync(string packageId, string name)
        {
            // Produces {"app":{"package_id":...,"name":...}}; JsonUtility writes the inner object
            // only because App is marked Serializable.
            var json = JsonUtility.ToJson(new CreateRequest
            {
                app = new CreateRequest.App
                {
                    package_id = packageId,
                    name = name
                }
            });
            return await Post<CreateResponse>("/replays", json);
        }

        /// <summary>
        /// The same json is both the request body for the presign call and the bytes uploaded as
        /// the file. Returns true once the upload is accepted.
        /// </summary>
        public async Task<bool> RecordAsync(string packageId, string json, RecordRequest request)
        {
            try
            {
                // First step: the service answers with the target url and the form fields that
                // must go with the upload.
                var upload = await Post<DirectUploadResponse>("/replays/object", json);

                using (var client = new System.Net.Http.HttpClient())
                using (var req = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, upload.url))
                using (var content = new System.Net.Http.MultipartFormDataContent())
                {
                    foreach (var keyValue in upload.fields)
                    {
                        content.Add(new System.Net.Http.StringContent(keyValue.value), keyValue.key);
                    }

                    // Asks the storage endpoint to reply 201 on success, which IsSuccessStatusCode
                    // counts as success along with any other 2xx code.
                    content.Add(new System.Net.Http.StringContent(SuccessActionStatusFieldValue), SuccessActionStatusFieldName);
                    // The file part is added after every returned field and the status field, and
                    // carries the json as UTF-8 bytes.
                    content.Add(new System.Net.Http.ByteArrayContent(Encoding.UTF8.GetBytes(json)), FileFieldName);
                    req.Content = content;
                    var r = await client.SendAsync(req);
                    Debug.Log(r);

                    var body = await r.Content.ReadAsStringAsync();
                    Debug.Log(body);
                    Debug.LogFormat("Response:{0}", body);
                    // Only the status code decides the result; the body is read just for logging.
                    return r.IsSuccessStatusCode;
                }
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, so callers see false.
                Debug.LogException(e);
            }
            return false;
        }

        public async Task<ShowResponse> ShowAsync(string packageId)
        {
            return await Get<ShowResponse>($"/replays/{packageId}");
        }

        public class CreateRequest
        {
            public App app;

            [Serializable]
            public class App
            {
                public string package_id;
                public string name;
            }
        }

        public class CreateResponse
        {
            public string id;
        }

        public class RecordRequest
        {
            public Replay replay;
            public string object_url;

            [Serializable]
            public class Replay
            {
                public string name;
                public int start_frame;
                public int end_frame;
                public int screen_width;
                public int screen_height;
                public int[] screenshots;
            }
        }

        public class ShowResponse
        {
            public Replay[] replays;

            [Serializable]
            public class Replay
            {
                public long id;
                public string name;
                public string trace_url;
                public Trace trace;

                /// <summary>
                /// Reads the url nested under trace, which is separate from the flat trace_url
                /// field; each is filled from its own key in the JSON.
                /// </summary>
                public string TraceUrl => trace.url;
            }

            [Serializable]
            public class Trace
            {
                public string url;
            }
        }
    }
}
