using App.Dynamic;
using TalbeVik.Settings;
using UnityEngine;

namespace TalbeVik.Api
{
    /// <summary>
    /// Static control for the on-screen status display.
    /// </summary>
    public static class Hud
    {
        private static ReplayWriter idleMode;

        public static bool IsEnabled => idleMode != null && idleMode.enabled;

        public static void Enable()
        {
            if (idleMode == null)
            {
                idleMode = new GameObject(nameof(ReplayWriter)).AddComponent<ReplayWriter>();
            }

            idleMode.enabled = true;
        }

        public static void Disable()
        {
            if (idleMode != null)
            {
                idleMode.enabled = false;
            }
        }

        public static void SetHudAnchorPosition(TextAnchor anchor)
        {
            HudSettings.Instance.captureHudAnchor = anchor;
            if (idleMode != null)
            {
                idleMode.anchor = anchor;
            }
        }
    }
}
