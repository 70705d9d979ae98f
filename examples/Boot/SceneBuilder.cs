/*
 * Helpers for building scene objects in code. Child makes a named GameObject under a parent with
 * the given components, and At sets its local position and returns it for chaining.
 */
using System;
using UnityEngine;

namespace Boot
{
    /// <summary>Small helpers for building a scene's objects in code, as a scene file would hold them.</summary>
    public static class SceneBuilder
    {
        public static GameObject Child(Transform parent, string name, params Type[] components)
        {
            // RectTransform goes to the constructor and is skipped in the loop below; every other
            // type is added afterwards in the order given.
            var go = new GameObject(name, Array.FindAll(components, t => t == typeof(RectTransform)));
            // The false argument keeps the new object at local zero under the parent.
            go.transform.SetParent(parent, false);
            foreach (Type component in components)
                if (component != typeof(RectTransform)) go.AddComponent(component);
            return go;
        }

        public static T Child<T>(Transform parent, string name) where T : Component => Child(parent, name, typeof(T)).GetComponent<T>();

        public static GameObject At(this GameObject go, float x, float y, float z = 0f)
        {
            // The position is local, and z defaults to 0 for the two-argument form.
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }
    }
}
