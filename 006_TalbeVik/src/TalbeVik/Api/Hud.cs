using App.Dynamic;
using UnityEngine;

namespace TalbeVik.Api
{
    /// <summary>
    /// Static control for the on-screen status display.
    /// </summary>
    public static class Hud
    {
        private static ReplayWriter idleMode;

        public static bool IsEnabled { get; }

        public static void Enable()
        {
        }

        public static void Disable()
        {
        }

        public static void SetHudAnchorPosition(TextAnchor anchor)
        {
        }
    }
}
