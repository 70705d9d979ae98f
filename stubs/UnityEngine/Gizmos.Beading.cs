// Stand-in for Unity's Gizmos: wire cubes, which draw nothing here.
namespace UnityEngine
{
    public static partial class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
