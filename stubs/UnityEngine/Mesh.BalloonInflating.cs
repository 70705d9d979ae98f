// Stand-in for Unity's mesh blend shapes and skinned blend-shape weights, as plain state (Balloon Inflating).
namespace UnityEngine
{
    public partial class Mesh
    {
        public int blendShapeCount { get; set; }
    }

    public partial class SkinnedMeshRenderer
    {
        public float GetBlendShapeWeight(int index) => m_BlendShapeWeights.TryGetValue(index, out float weight) ? weight : 0f;
    }
}
