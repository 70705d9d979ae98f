// Stand-in for Unity's Gizmos solid shapes: editor-only drawing, so the player draws nothing.
namespace UnityEngine
{
    public static partial class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
