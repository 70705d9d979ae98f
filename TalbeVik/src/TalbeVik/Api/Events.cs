using System;
using JetBrains.Annotations;
using TalbeVik.Recording;
using TalbeVik.Recording.Internal;
using UnityEngine;

namespace TalbeVik.Api
{
    /// <summary>
    /// Entry point for named events raised by the game.
    /// </summary>
    public static class Events
    {
        /// <summary>
        /// Sets or updates an event with the specified name and optional callback action. If the event does not exist, a new one is created.
        /// </summary>
        /// <param name="name">The unique name of the event</param>
        /// <param name="callback">An optional action to be invoked when the event is triggered; if null, the event will have no callback</param>
        public static void SetEvent(string name, [CanBeNull] Action callback = null)
        {
            // Outside recording the call does nothing, so games may call it unconditionally.
            if (Recorder.IsOn)
            {
                // Relies on RecorderHandler.Active being set whenever Recorder.IsOn is true; the
                // null-forgiving operator suppresses the check.
                RecorderHandler.Active!.Events.SetEvent(name, callback);
            }
        }

        /// <summary>
        /// Subscribes a callback action to be executed when an event with the specified name is triggered.
        /// </summary>
        /// <param name="name">The name of the event to subscribe to</param>
        /// <param name="callback">The action to be executed when the event is triggered</param>
        public static void Subscribe(string name, [NotNull] Action callback)
        {
        }

        /// <summary>
        /// Unsubscribes a callback action from an event with the specified name.
        /// </summary>
        /// <param name="name">The name of the event to unsubscribe from</param>
        /// <param name="callback">The action to remove from the event's subscription</param>
        public static void Unsubscribe(string name, [NotNull] Action callback)
        {
        }
    }
}
