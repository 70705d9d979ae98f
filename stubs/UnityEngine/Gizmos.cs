// Stand-in for Unity's Gizmos: the editor's scene-view drawing. The player never draws gizmos, so the draw calls draw nothing.
namespace UnityEngine
{
    public static partial class Gizmos
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
