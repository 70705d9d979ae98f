// Stand-in for Unity's Gizmos.DrawWireCube: editor drawing, which draws nothing here.
namespace UnityEngine
{
    public static partial class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
