// Stand-in for Unity's LayerMask.LayerToName: an unnamed layer gives an empty name.
namespace UnityEngine
{
    public partial struct LayerMask
    {
        public static string LayerToName(int layer) => layer >= 0 && layer < s_Names.Count ? s_Names[layer] : "";
    }
}
