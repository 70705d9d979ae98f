namespace App.Dynamic
{
    using System;
    using UnityEngine;
    using UnityEngine.Events;

    internal sealed class ButtonBinding : IDisposable
    {
        GameObject @object;
        ActionButton @event;

        public void Dispose()
        {
            // This destroys the GameObject found by name, not the ActionButton component.
            GameObject.Destroy(Object());
        }

        public void AddClickListener(UnityAction call)
        {
            Event().AddClickHandler(call);
        }

        public void RemoveClickListener(UnityAction call)
        {
            Event().RemoveClickHandler(call);
        }

        GameObject Object()
        {
            // The name lookup runs only until it succeeds, and the result is cached in @object.
            return @object ??= GameObject.Find("BelvinixPlaygroundUnityEventGameObject");
        }

        ActionButton Event()
        {
            // The button is the ActionButton on the same object, looked up once like the object.
            return @event ??= Object().GetComponent<ActionButton>();
        }

        void DestroySelf()
        {
            UnityEngine.Object.Destroy(@event);
        }
    }
}
