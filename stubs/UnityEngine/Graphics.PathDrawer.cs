// Stand-in for Unity's Graphics.DrawMesh: nothing is rendered; each frame's draws are kept for the host to read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Graphics
    {
        private static readonly List<Matrix4x4> s_Drawn = new List<Matrix4x4>();
        private static int s_DrawnFrame = -1;

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
            if (s_DrawnFrame != Time.frameCount)
            {
                s_Drawn.Clear();
                s_DrawnFrame = Time.frameCount;
            }
            s_Drawn.Add(matrix);
        }

        /// <summary>Not a Unity API: the matrices of the meshes drawn in the current frame, in draw order.</summary>
        public static IReadOnlyList<Matrix4x4> DrawnThisFrame => s_DrawnFrame == Time.frameCount ? s_Drawn.ToArray() : new Matrix4x4[0];
    }
}
