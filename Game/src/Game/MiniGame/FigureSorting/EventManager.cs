using System;
using UnityEngine;

namespace Game.MiniGame.FigureSorting
{
    /// <summary>
    /// Passes named events with a value from senders to whoever listens, so neither knows the other.
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        public static EventManager instance { get; private set; }

        /// <summary>
        /// Raised with each event's name and value.
        /// </summary>
        public event Action<string, object> OnEventTriggered;

        private void Awake()
        {
            instance = this;
        }

        public void TriggerEvent<T>(string eventName, T value)
        {
            OnEventTriggered?.Invoke(eventName, value);
        }
    }
}
