// Stand-in for Unity's Screen.dpi: the simulated device's pixel density (a 1080x1920 phone at 480 dpi).
namespace UnityEngine
{
    public static partial class Screen
    {
        public static float dpi { get; internal set; } = 480f;
    }
}
