// Stand-in for Unity's Resources.Load: reads <path>.json from any Resources/ folder copied next to the build output.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>A ScriptableObject of the asked type, filled from the data file; null when there is no such file.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Find(path);
            if (file == null || !typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)) return null;
            ScriptableObject asset = ScriptableObject.CreateInstance(systemTypeInstance);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        private static string Find(string path)
        {
            foreach (string folder in Directory.GetDirectories(AppContext.BaseDirectory, "Resources", SearchOption.AllDirectories))
            {
                string file = Path.Combine(folder, path + ".json");
                if (File.Exists(file)) return file;
            }
            return null;
        }
    }
}
