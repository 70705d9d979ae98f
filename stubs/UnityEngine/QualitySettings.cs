// Stand-in for Unity's QualitySettings, as plain settable state.
namespace UnityEngine
{
    public static partial class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
