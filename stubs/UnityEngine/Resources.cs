// Stand-in for Unity's Resources and TextAsset: Load reads <path>.json from any Resources/ folder copied to the build output.
// A file loaded without a type names it in "$type". A ScriptableObject file holds its serialized fields; a prefab file
// ("$type": "GameObject") names the object, its components with their field or property values and its children. An
// object reference is written as {"$resource": "<path>"} (another resource) or "<child path>[:<component type>]" inside a
// prefab (an empty path is the prefab's root; without a type, the member's own type).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Resources
    {
        /// <summary>
        /// Each path loads once and is cached, reloading only after the cached asset is destroyed;
        /// a TextAsset request wraps the raw text, and other files become either a ScriptableObject
        /// filled by JsonUtility and then reference fixing, or an inactive prefab whose component
        /// members are set once the whole tree exists.
        /// </summary>
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!s_Loaded.TryGetValue(path, out Object asset) || !Object.IsAlive(asset))
            {
                string file = Find(path);
                if (file == null) return null;
                s_Loaded[path] = asset = Read(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file), systemTypeInstance);
            }
            if (asset is GameObject prefab && typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        private static Object Read(string text, string name, Type type)
        {
            if (type == typeof(TextAsset)) return new TextAsset(text) { name = name };
            using JsonDocument doc = JsonDocument.Parse(text);
            JsonElement root = doc.RootElement;
            Type fileType = root.TryGetProperty("$type", out JsonElement t) ? FindType(t.GetString())
                : typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type;
            if (fileType == typeof(GameObject)) return BuildPrefab(root, name);
            // Any other asset type, such as a texture or material, loads as null here, whereas
            // Unity's Resources.Load returns it.
            if (!typeof(ScriptableObject).IsAssignableFrom(fileType)) return null;
            ScriptableObject asset = ScriptableObject.CreateInstance(fileType);
            asset.name = name;
            JsonUtility.FromJsonOverwrite(text, asset);
            SetReferences(asset, root);
            return asset;
        }

        /// <summary>Sets the references among an asset's fields and inside the serializable classes it holds, as Unity's serializer does.</summary>
        private static void SetReferences(object target, JsonElement values)
        {
            foreach (JsonProperty p in values.EnumerateObject())
                if (!SetReference(target, p, null) && p.Value.ValueKind == JsonValueKind.Object && target.GetType().GetField(p.Name)?.GetValue(target) is object nested)
                    SetReferences(nested, p.Value);
        }

        private static Type FindType(string name) =>
            name == "GameObject" ? typeof(GameObject)
                : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                  ?? throw new TypeLoadException($"Resources: no type {name}");

        /// <summary>Builds the prefab inactive and keeps it out of the scene, so no message runs until it is instantiated.</summary>
        private static GameObject BuildPrefab(JsonElement root, string name)
        {
            var pending = new List<(Component, JsonElement)>();
            GameObject prefab = BuildObject(root, null, pending);
            prefab.name = root.TryGetProperty("name", out JsonElement n) ? n.GetString() : name;
            foreach (var (component, values) in pending)
                foreach (JsonProperty p in values.EnumerateObject())
                    if (p.Name != "$type" && !SetReference(component, p, prefab.transform)) SetValue(component, p);
            prefab.m_ActiveSelf = !root.TryGetProperty("active", out JsonElement active) || active.GetBoolean();
            prefab.m_IsAsset = true;
            return prefab;
        }

        private static GameObject BuildObject(JsonElement e, Transform parent, List<(Component, JsonElement)> pending)
        {
            var go = new GameObject(e.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
            if (parent == null) go.SetActive(false);
            else
            {
                go.transform.SetParent(parent, false);
                if (e.TryGetProperty("active", out JsonElement active)) go.m_ActiveSelf = active.GetBoolean();
            }
            if (e.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                    pending.Add((go.AddComponent(FindType(c.GetProperty("$type").GetString())), c));
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) BuildObject(child, go.transform, pending);
            return go;
        }

        /// <summary>
        /// Any field, public or private, and any writable property can be set from the file, while
        /// Unity's serializer sets only public or [SerializeField] fields and never properties.
        /// </summary>
        private static (Type type, Action<object> set) Member(object target, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (f != null) return (f.FieldType, v => f.SetValue(target, v));
                PropertyInfo p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) return (p.PropertyType, v => p.SetValue(target, v));
            }
            return (null, null);
        }

        /// <summary>Sets an Object-typed member from {"$resource": path} or "child path:Type"; false when the value is no reference.</summary>
        private static bool SetReference(object target, JsonProperty p, Transform prefabRoot)
        {
            var (type, set) = Member(target, p.Name);
            if (type == null || !typeof(Object).IsAssignableFrom(type)) return false;
            if (p.Value.ValueKind == JsonValueKind.Object && p.Value.TryGetProperty("$resource", out JsonElement path))
                set(Load(path.GetString(), type));
            else if (p.Value.ValueKind == JsonValueKind.String && prefabRoot != null)
            {
                string[] parts = p.Value.GetString().Split(':');
                Transform t = parts[0].Length == 0 ? prefabRoot : prefabRoot.Find(parts[0]);
                set(type == typeof(GameObject) ? t.gameObject : (object)t.GetComponent(parts.Length > 1 ? FindType(parts[1]) : type));
            }
            return true;
        }

        private static void SetValue(object target, JsonProperty p)
        {
            var (type, set) = Member(target, p.Name);
            if (type != null) set(JsonSerializer.Deserialize(p.Value.GetRawText(), type, s_Options));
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
