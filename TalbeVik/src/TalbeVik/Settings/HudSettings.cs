/*
 * HUD options live in a ScriptableObject asset that is loaded from Resources by the class name
 * when the type is first used; Instance is null if no such asset exists.
 */
namespace TalbeVik.Settings
{
    using UnityEngine;

    internal class HudSettings : ScriptableObject
    {
        const string TalbeVikDebugTouchesEnvironmentVariableName =
            "REPLAY_DEBUG_TOUCHES";

        public TextAnchor captureHudAnchor = TextAnchor.UpperLeft;

        public bool showTouchDebug = false;

        public bool ShowTouchDebug
        {
            get
            {
                return showTouchDebug;
            }
        }

        public static HudSettings Instance { get; } = Resources.Load<HudSettings>(nameof(HudSettings));
    }
}
