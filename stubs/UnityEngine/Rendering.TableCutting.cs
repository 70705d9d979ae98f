// Stand-in for Unity's material textures and float properties by id, and renderer world bounds (Table Cutting, Sticker Decoration).
namespace UnityEngine
{
    public partial class Material
    {
        public void SetFloat(int nameID, float value) => SetFloat(Shader.PropertyName(nameID), value);
        public float GetFloat(int nameID) => GetFloat(Shader.PropertyName(nameID));
        public void SetTexture(string name, Texture value) => m_Properties[name] = value;
        public Texture GetTexture(string name) => m_Properties.TryGetValue(name, out object v) ? (Texture)v : null;
    }

    public partial class Sprite
    {
        /// <summary>The sprite's local bounds; a blank placeholder is one unit square.</summary>
        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public partial class Renderer
    {
        /// <summary>The drawn shape's local bounds (the mesh filter's mesh, or none) carried into world space.</summary>
        public Bounds bounds
        {
            get => LocalBounds.TransformedBy(transform.localToWorldMatrix);
        }

        internal virtual Bounds LocalBounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
            }
        }
    }

    public partial class SkinnedMeshRenderer
    {
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }

    public partial class SpriteRenderer
    {
        internal override Bounds LocalBounds => sprite != null ? sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }
}
