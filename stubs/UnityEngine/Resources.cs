// Stand-in for Unity's Resources and TextAsset: Load reads <path>.json from any Resources/ folder copied to the build output.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Find(path);
            if (file == null) return null;
            string text = File.ReadAllText(file);
            if (systemTypeInstance == typeof(TextAsset)) return new TextAsset(text) { name = Path.GetFileNameWithoutExtension(file) };
            if (systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance)) return LoadPrefab(file, text, systemTypeInstance);
            if (!typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)) return null;
            ScriptableObject asset = ScriptableObject.CreateInstance(systemTypeInstance);
            asset.name = Path.GetFileNameWithoutExtension(file);
            JsonUtility.FromJsonOverwrite(text, asset);
            return asset;
        }

        private static string Find(string path) =>
            Directory.EnumerateDirectories(AppContext.BaseDirectory, "Resources", SearchOption.AllDirectories)
                .Select(dir => Path.Combine(dir, path + ".json"))
                .FirstOrDefault(File.Exists);
    }

    public partial class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }
}
