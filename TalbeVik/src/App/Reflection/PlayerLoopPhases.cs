/*
 * String constants matching Unity player loop system names, so every lookup by name shares one
 * spelling.
 */
namespace App.Reflection
{
    internal static class PlayerLoopPhases
    {
        /// <summary>
        /// These six names match Unity's top-level player loop phases, listed in the relative order
        /// they run each frame.
        /// </summary>
        public const string Initialization = "Initialization";
        public const string FixedUpdate = "FixedUpdate";
        public const string PreUpdate = "PreUpdate";
        public const string Update = "Update";
        public const string PreLateUpdate = "PreLateUpdate";
        public const string PostLateUpdate = "PostLateUpdate";
        /// <summary>
        /// The names from here on match nested player loop systems inside those phases rather than
        /// top-level phases.
        /// </summary>
        public const string IMGUISendQueuedEvents = "IMGUISendQueuedEvents";
        public const string ScriptRunBehaviourFixedUpdate = "ScriptRunBehaviourFixedUpdate";
        public const string ScriptRunBehaviourUpdate = "ScriptRunBehaviourUpdate";
        public const string ScriptRunBehaviourLateUpdate = "ScriptRunBehaviourLateUpdate";
        public const string TriggerEndOfFrameCallbacks = "TriggerEndOfFrameCallbacks";
    }
}
