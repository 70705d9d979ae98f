// Stand-in for Firebase for Unity (Firebase.FirebaseApp): no Google service is reached. The dependency check answers a
// frame later that everything the app needs is available; Create makes the default app.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        internal static FirebaseApp DefaultInstance { get; private set; }

        internal static void Reset() => DefaultInstance = null;

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            var check = new TaskCompletionSource<DependencyStatus>();
            NativeMessages.Send(() => check.SetResult(DependencyStatus.Available));
            return check.Task;
        }

        public static FirebaseApp Create() => DefaultInstance = new FirebaseApp();
    }
}
