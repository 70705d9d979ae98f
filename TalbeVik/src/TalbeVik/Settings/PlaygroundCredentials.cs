/*
 * Account and application fields are kept in a ScriptableObject asset loaded from Resources by
 * type name. The token and id are hidden from the inspector but are still serialized.
 */
namespace TalbeVik.Settings
{
    using UnityEngine;

    internal class PlaygroundCredentials : ScriptableObject
    {

        public string UserEmail;

        public string UserPassword;

        public string PackageId;

        public string ApplicationName;

        [HideInInspector]
        public string UserToken;

        [HideInInspector]
        public string ApplicationId;

        public static PlaygroundCredentials Instance { get; } = Resources.Load<PlaygroundCredentials>(nameof(PlaygroundCredentials));
    }
}
