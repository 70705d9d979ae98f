/*
 * Wraps a scene object found by name and its ActionButton component, caching each on first use, so
 * callers can add or remove click listeners without holding the component; disposing destroys the
 * found object.
 */
namespace App.Dynamic
{
    using System;
    using UnityEngine;
    using UnityEngine.Events;

    internal sealed class ButtonBinding : IDisposable
    {
        GameObject @object;
        ActionButton button;

        public void Dispose()
        {
            GameObject.Destroy(Object());
        }

        public void AddClickListener(UnityAction call)
        {
            Button().AddClickHandler(call);
        }

        public void RemoveClickListener(UnityAction call)
        {
            Button().RemoveClickHandler(call);
        }

        GameObject Object()
        {
            // GameObject.Find runs only while the cached field is null; when no active object has
            // that name it returns null, and the next call searches again.
            return @object ??= GameObject.Find("BelvinixPlaygroundUnityEventGameObject");
        }

        ActionButton Button()
        {
            // The button is the ActionButton on the same object, looked up once like the object.
            return button ??= Object().GetComponent<ActionButton>();
        }

        void DestroySelf()
        {
            UnityEngine.Object.Destroy(button);
        }
    }
}
