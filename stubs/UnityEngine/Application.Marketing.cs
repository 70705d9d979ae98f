// Stand-in for Unity's Application.OpenURL (no browser here: the URLs asked for are kept in order), SystemInfo and the
// UnityEngine.Scripting.Preserve attribute.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Application
    {
        internal static readonly List<string> OpenedURLs = new List<string>();

        public static void OpenURL(string url) => OpenedURLs.Add(url);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = System.Environment.MachineName;
    }
}

namespace UnityEngine.Scripting
{
    public sealed class PreserveAttribute : System.Attribute { }
}
