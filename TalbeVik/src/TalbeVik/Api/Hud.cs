/*
 * Lazily creates a single ReplayWriter component as the on-screen display, toggles its enabled
 * flag, and sends anchor changes both to HudSettings and to the live component.
 */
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
        private static ReplayWriter display;

        public static bool IsEnabled => display != null && display.enabled;

        public static void Enable()
        {
            // Created only on the first Enable, so later calls reuse the same GameObject.
            if (display == null)
            {
                display = new GameObject(nameof(ReplayWriter)).AddComponent<ReplayWriter>();
            }

            display.enabled = true;
        }

        public static void Disable()
        {
            if (display != null)
            {
                display.enabled = false;
            }
        }

        public static void SetHudAnchorPosition(TextAnchor anchor)
        {
            // Stored in settings even when no display exists yet.
            HudSettings.Instance.captureHudAnchor = anchor;
            if (display != null)
            {
                display.anchor = anchor;
            }
        }
    }
}
