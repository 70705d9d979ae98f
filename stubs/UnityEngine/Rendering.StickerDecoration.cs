// Stand-in for Unity's renderer sorting order and material render queue and main texture, as plain state (Sticker Decoration).
namespace UnityEngine
{
    public partial class Renderer
    {
        public int sortingOrder { get; set; }
    }

    public partial class Material
    {
        public int renderQueue { get; set; } = -1;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
    }
}
