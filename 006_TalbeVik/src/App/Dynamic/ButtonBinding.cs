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
            @event.AddClickHandler(call);
        }

        public void RemoveClickListener(UnityAction call)
        {
            @event.RemoveClickHandler(call);
        }

        GameObject Object()
        {
            // The name lookup runs only until it succeeds, and the result is cached in @object.
            return @object ??= GameObject.Find("BelvinixPlaygroundUnityEventGameObject");
        }

        void DestroySelf()
        {
            UnityEngine.Object.Destroy(@event);
        }
    }
}
