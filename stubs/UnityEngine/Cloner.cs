// Stand-in for Unity's Instantiate: clones a hierarchy by its serialized fields and points references inside it at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_EngineFields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldPositionStays)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject root = CloneStructure(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);

            // The clone starts where the original stands in the world; a parent then keeps that (worldPositionStays) or
            // reads it as local.
            root.transform.m_LocalPosition = source.transform.position;
            root.transform.m_LocalRotation = source.transform.rotation;
            root.transform.m_LocalScale = source.transform.lossyScale;
            bool active = root.m_ActiveSelf;
            root.m_ActiveSelf = false;
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.m_ActiveSelf = active;
            if (root.activeInHierarchy) EngineLoop.Activated(root);
            return map[original];
        }

        private static GameObject CloneStructure(GameObject source, Dictionary<Object, Object> map)
        {
            var transform = (Transform)Activator.CreateInstance(source.transform.GetType(), true);
            var go = new GameObject(source.name, transform) { tag = source.tag, layer = source.layer, m_ActiveSelf = source.m_ActiveSelf };
            map[source] = go;
            map[source.transform] = transform;
            foreach (Component c in source.m_Components.Where(c => !(c is Transform) && Object.IsAlive(c)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                if (copy is Behaviour b)
                {
                    b.m_Enabled = ((Behaviour)c).m_Enabled;
                    EngineLoop.Track(b);
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CloneStructure(child.gameObject, map);
                childCopy.transform.m_Parent = transform;
                transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        private static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) ScriptableObject.Created(so);
            return copy;
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (type.Assembly != typeof(Object).Assembly) return SerializedFields.Of(type);
            if (s_EngineFields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.Name.EndsWith("k__BackingField"))));
            return s_EngineFields[type] = list.ToArray();
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            (source as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            foreach (FieldInfo f in FieldsOf(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), map));
            (target as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object clone) ? clone : o;
                case string _: return value;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.Namespace == "UnityEngine" && type.IsValueType) return value;
            if (value is IList list && SerializedFields.ElementType(type) != null)
            {
                var listCopy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) listCopy.Add(CopyValue(item, map));
                return listCopy;
            }
            if (!SerializedFields.IsSerializable(type) && type.Assembly != typeof(Object).Assembly) return value;
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
