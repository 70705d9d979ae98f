// The stand-in engine's host call for the Easy Save 3 stand-in: the folder its save files live in. Not a Unity API.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>The folder Easy Save's files live in (by default the persistent data path).</summary>
        public static void SetEasySaveFolder(string path) => ES3.Folder = path;
    }
}
