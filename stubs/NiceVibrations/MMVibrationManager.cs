// Stand-in for NiceVibrations (MoreMountains.NiceVibrations): no device; the haptics asked for are kept in order.
using System.Collections.Generic;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        internal static readonly List<HapticTypes> Played = new List<HapticTypes>();

        public static void Haptic(HapticTypes type) => Played.Add(type);
        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate) => Played.Add(type);
    }
}
