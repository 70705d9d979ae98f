// Stand-in for Unity's prefab assets in Resources: Load builds a GameObject from a data file naming it, its components (with field values) and its children.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Resources
    {
        private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        private static GameObject s_PrefabHolder;

        /// <summary>
        /// The file reads {"name": …, "components": [{"type": full type name, field: value, …}], "children": [ … ]}; a field
        /// holding an object takes the path of an object in the prefab ("" for its root), whose component of the field's type
        /// it gets. The prefab is built once, under an inactive holder so that it never wakes; Instantiate clones it.
        /// </summary>
        private static Object LoadPrefab(string file, string text, Type type)
        {
            if (!s_Prefabs.TryGetValue(file, out GameObject prefab) || !prefab)
            {
                if (!s_PrefabHolder)
                {
                    s_PrefabHolder = new GameObject("Resources");
                    s_PrefabHolder.SetActive(false);
                }
                using JsonDocument doc = JsonDocument.Parse(text);
                var fields = new List<(Component, JsonElement)>();
                prefab = BuildPrefab(doc.RootElement, s_PrefabHolder.transform, fields);
                foreach (var (component, json) in fields) SetPrefabFields(component, json, prefab.transform);
                s_Prefabs[file] = prefab;
            }
            return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
        }

        private static GameObject BuildPrefab(JsonElement json, Transform parent, List<(Component, JsonElement)> fields)
        {
            var go = new GameObject(json.GetProperty("name").GetString());
            go.transform.SetParent(parent, false);
            if (json.TryGetProperty("components", out JsonElement components))
                foreach (JsonElement c in components.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type componentType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
                                         ?? throw new ArgumentException("No component type " + typeName);
                    fields.Add((go.AddComponent(componentType), c));
                }
            if (json.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement child in children.EnumerateArray()) BuildPrefab(child, go.transform, fields);
            return go;
        }

        private static void SetPrefabFields(Component component, JsonElement json, Transform root)
        {
            JsonUtility.FromJsonOverwrite(json.GetRawText(), component);
            foreach (FieldInfo f in SerializedFields.Of(component.GetType()))
            {
                if (!typeof(Object).IsAssignableFrom(f.FieldType) || !json.TryGetProperty(f.Name, out JsonElement path) || path.ValueKind != JsonValueKind.String) continue;
                Transform target = path.GetString() == "" ? root : root.Find(path.GetString());
                f.SetValue(component, f.FieldType == typeof(GameObject) ? target.gameObject : target.GetComponent(f.FieldType));
            }
        }
    }
}
