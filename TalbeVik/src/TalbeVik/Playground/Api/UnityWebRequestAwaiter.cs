using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace TalbeVik.Playground.Api
{
    /// <summary>
    /// Lets a request's send operation be awaited: the await ends when the operation completes.
    /// </summary>
    internal static class UnityWebRequestAwaiter
    {
        public static TaskAwaiter<UnityWebRequest> GetAwaiter(this UnityWebRequestAsyncOperation operation)
        {
            var completion = new TaskCompletionSource<UnityWebRequest>(TaskCreationOptions.RunContinuationsAsynchronously);
            operation.completed += _ => completion.TrySetResult(operation.webRequest);
            return completion.Task.GetAwaiter();
        }
    }
}
