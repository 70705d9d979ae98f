// Stand-in for Unity's Collider.excludeLayers: the layers the collider ignores in contacts, kept as plain state.
namespace UnityEngine
{
    public partial class Collider
    {
        public LayerMask excludeLayers { get; set; }
    }
}
