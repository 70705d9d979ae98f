// Stand-in for Unity's Texture2D pixel access by coordinates (Table Cutting).
namespace UnityEngine
{
    public partial class Texture2D
    {
        public Color GetPixel(int x, int y) => GetPixel32(y * width + x);
        public void SetPixel(int x, int y, Color color) => SetPixel32(y * width + x, color);
    }
}
