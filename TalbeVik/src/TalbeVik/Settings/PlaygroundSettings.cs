/*
 * Reads environment-specific server settings from a JSON text asset in Resources, parses it with
 * JsonUtility on first access to Instance, and caches the result. The environment field selects
 * which of the three base URLs, sign-in routes and capture routes the computed properties return.
 * The version and release-info URLs are built on top of BaseUrl, so they share its environment
 * check.
 */
using System;
using UnityEngine;

namespace TalbeVik.Settings
{
    [Serializable]
    internal class PlaygroundSettings
    {
        /// <summary>
        /// Resources paths are given without a file extension.
        /// </summary>
        private const string Filename = "talbevik-playground-settings";

        private static PlaygroundSettings instance;

        [SerializeField] public Environment environment;
        [SerializeField] public string stagingUrl;
        [SerializeField] public string stagingSignInRoute;
        [SerializeField] public string stagingCaptureRoute;
        [SerializeField] public string uatUrl;
        [SerializeField] public string uatSignInRoute;
        [SerializeField] public string uatCaptureRoute;
        [SerializeField] public string productionUrl;
        [SerializeField] public string productionSignInRoute;
        [SerializeField] public string productionCaptureRoute;
        [SerializeField] public string actualVersionRoute;
        [SerializeField] public string latestReleaseInfoRoute;
        [SerializeField] public string appRoute;

        /// <summary>
        /// The instance is read from the settings file on first access and cached.
        /// </summary>
        public static PlaygroundSettings Instance => instance ?? (instance = GetInstance());

        /// <summary>
        /// Resources.Load returns null when no asset of this name exists, so reading .text then
        /// throws a NullReferenceException.
        /// </summary>
        private static PlaygroundSettings GetInstance() { return JsonUtility.FromJson<PlaygroundSettings>(Resources.Load<TextAsset>(Filename).text); }

        public bool IsProduction => environment == Environment.Production;

        /// <summary>
        /// For a base "B", actualVersionRoute "v" and appRoute "a", this gives "B/v/a". Each part
        /// is joined with a single slash, so any slashes already inside the parts are kept.
        /// </summary>
        public string LatestVersionURL => BaseUrl + "/" + actualVersionRoute + "/" + appRoute;

        public string LatestReleaseInfoURL => BaseUrl + "/" + latestReleaseInfoRoute + "/" + appRoute;

        /// <summary>
        /// JsonUtility stores enums as integers, so a file with an environment value outside 0 to 2
        /// reaches the default arm and throws on every read of this property and the URLs built
        /// from it.
        /// </summary>
        public string BaseUrl => environment switch
        {
            Environment.Staging => stagingUrl,
            Environment.Uat => uatUrl,
            Environment.Production => productionUrl,
            _ => throw new Exception("Unexpected environment: " + environment)
        };

        public string CaptureRoute => environment switch
        {
            Environment.Staging => stagingCaptureRoute,
            Environment.Uat => uatCaptureRoute,
            Environment.Production => productionCaptureRoute,
            _ => throw new Exception("Unexpected environment: " + environment)
        };

        public string SignInRoute => environment switch
        {
            Environment.Staging => stagingSignInRoute,
            Environment.Uat => uatSignInRoute,
            Environment.Production => productionSignInRoute,
            _ => throw new Exception("Unexpected environment: " + environment)
        };

        public void Save() { }

        public enum Environment
        {
            Staging,
            Uat,
            Production,
        }
    }
}
