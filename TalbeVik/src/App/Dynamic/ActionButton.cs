/*
 * Holds one UnityEvent that callers subscribe to and unsubscribe from; it fires either from
 * SimulateClick or when the IMGUI button drawn on each GUI pass is pressed.
 */
namespace App.Dynamic
{
    using UnityEngine;
    using UnityEngine.Events;

    [DefaultExecutionOrder(10000)]
    internal sealed class ActionButton : MonoBehaviour
    {
        UnityEvent @event = new UnityEvent();

        public void AddClickHandler(UnityAction call)
        {
            @event.AddListener(call);
        }

        public void RemoveClickHandler(UnityAction call)
        {
            @event.RemoveListener(call);
        }

        public void SimulateClick()
        {
            this.@event.Invoke();
        }

        void OnGUI()
        {
            if (GUI.Button(new Rect(10, 27, 66, 30), text: "E"))
            {
                // GetPersistentEventCount counts only listeners serialized in the inspector, so
                // listeners added through AddClickHandler at runtime are not in the logged number.
                Debug.Log($"{nameof(this.@event)}: {@event.GetPersistentEventCount()}");
                this.@event.Invoke();
            }
        }
    }
}
