/*
 * A registry maps channel names to lists of callbacks and is reached only through the static
 * Register and Clear methods, which forward to one private shared instance. EventSystemGuard is
 * disposable, and disposing it clears its own module channel from that registry.
 */
namespace App.Dynamic
{
    using System.Collections.Generic;
    using System;
    using UnityEngine;
    using UnityEngine.Events;

    internal class CallbackRegistry
    {
        /// <summary>
        /// Every static call works on this single instance, so registrations from any caller share
        /// one dictionary.
        /// </summary>
        static CallbackRegistry Instance { get; } = new CallbackRegistry();

        readonly IDictionary<string, IList<Action>> registry =
            new Dictionary<string, IList<Action>>();

        public static void Clear(string channel)
        {
            Instance.Unsubscribe(channel);
        }

        public static void Register(string channel, Action action)
        {
            Instance.Subscribe(channel, action);
        }

        void Unsubscribe(string channel)
        {
            // Drops the whole channel with every action on it; Dictionary.Remove just returns
            // false when the channel was never registered.
            registry.Remove(channel);
        }

        void Subscribe(
            string channel,
            Action action)
        {
            // The first registration on a channel creates its list and later ones append, so
            // registering the same action twice stores it twice.
            if (registry.TryGetValue(channel, out var list))
            {
                list.Add(action);
            }
            else
            {
                registry[channel] = new List<Action>()
                {
                    action
                };
            }
        }
    }

    internal class EventSystemGuard : IDisposable
    {
        public const string ModuleName = "EventSystemDeactivateModule";

        public void Dispose()
        {
            // Disposing removes every callback registered under ModuleName, whoever registered it.
            Cleanup();
        }

        void Cleanup()
        {
            CallbackRegistry.Clear(ModuleName);
        }
    }
}
