// Stand-in for Unity's delivery of native plug-in messages (UnitySendMessage): a message sent from a plug-in reaches the
// game on the main thread during the next frame's Update. The ad, analytics and attribution SDK stand-ins answer this way.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class NativeMessages : MonoBehaviour
    {
        private static readonly List<Action> s_Pending = new List<Action>();
        private static NativeMessages s_Host;

        /// <summary>Queues the message for the next frame; a fresh scene drops the messages still queued.</summary>
        internal static void Send(Action message)
        {
            s_Pending.Add(message);
            if (s_Host == null) s_Host = new GameObject("NativeMessages").AddComponent<NativeMessages>();
        }

        private void Update()
        {
            Action[] messages = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Action message in messages) message();
        }

        private void OnDestroy() => s_Pending.Clear();
    }
}
