// Stand-in for Unity's serialization rules and JsonUtility: public and [SerializeField] fields, [Serializable] nested types, arrays and lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    internal static partial class SerializedFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Cache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Type[] s_Roots = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(object), typeof(ValueType) };

        /// <summary>The fields Unity serializes, base class first.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            if (s_Cache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var chain = new List<Type>();
            for (Type t = type; t != null && !s_Roots.Contains(t) && !(t.IsGenericType && t.Namespace == "System.Collections.Generic"); t = t.BaseType) chain.Insert(0, t);
            fields = chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                .ToArray();
            return s_Cache[type] = fields;
        }

        /// <summary>Unity's serializer leaves no serialized list, array or [Serializable] field null; nor does a new component here.</summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Of(obj.GetType()))
            {
                if (f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(string) || f.FieldType.IsValueType) continue;
                object value = f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType, true);
                if (ElementType(f.FieldType) == null) FillDefaults(value, depth + 1);
                f.SetValue(obj, value);
            }
        }

        internal static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) return true;
            Type element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSerializable(element);
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                   && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }
    }

    public static partial class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            if (!prettyPrint) return sb.ToString();
            using JsonDocument doc = JsonDocument.Parse(sb.ToString());
            return JsonSerializer.Serialize(doc.RootElement, new JsonSerializerOptions { WriteIndented = true });
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        /// <summary>
        /// Malformed JSON makes JsonDocument.Parse throw a JsonException here, where Unity throws
        /// an ArgumentException reporting a JSON parse error.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using JsonDocument doc = JsonDocument.Parse(json);
            ReadInto(doc.RootElement, objectToOverwrite);
        }

        private static void WriteObject(StringBuilder sb, object obj)
        {
            (obj as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in SerializedFields.Of(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append('"').Append(f.Name).Append("\":");
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        private static void WriteValue(StringBuilder sb, object value, Type type)
        {
            if (type == typeof(string)) sb.Append(JsonSerializer.Serialize((string)value ?? ""));
            else if (type == typeof(bool)) sb.Append((bool)value ? "true" : "false");
            else if (type == typeof(float)) sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(double)) sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type.IsEnum) sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
            else if (type.IsPrimitive) sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (typeof(Object).IsAssignableFrom(type)) sb.Append("{\"instanceID\":").Append(Object.IsAlive((Object)value) ? ((Object)value).GetInstanceID() : 0).Append('}');
            else if (SerializedFields.ElementType(type) is Type element)
            {
                sb.Append('[');
                int i = 0;
                foreach (object item in (IEnumerable)value ?? Array.Empty<object>())
                {
                    if (i++ > 0) sb.Append(',');
                    WriteValue(sb, item, element);
                }
                sb.Append(']');
            }
            else WriteObject(sb, value ?? Activator.CreateInstance(type, true));
        }

        private static void ReadInto(JsonElement json, object obj)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            foreach (FieldInfo f in SerializedFields.Of(obj.GetType()))
            {
                if (!json.TryGetProperty(f.Name, out JsonElement value)) continue;
                f.SetValue(obj, ReadValue(value, f.FieldType, f.GetValue(obj)));
            }
            (obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object ReadValue(JsonElement json, Type type, object current)
        {
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : current;
            if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True || (json.ValueKind != JsonValueKind.False && current is bool b && b);
            if (type.IsEnum) return Enum.ToObject(type, json.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(type)) return current;
            if (SerializedFields.ElementType(type) is Type element)
            {
                if (json.ValueKind != JsonValueKind.Array) return current;
                var items = json.EnumerateArray().Select(e => ReadValue(e, element, null)).ToList();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            object target = current ?? Activator.CreateInstance(type, true);
            ReadInto(json, target);
            return target;
        }
    }
}
