// Stand-in for Unity's Material vector properties and the Sprite's rect in its texture, as plain state.
namespace UnityEngine
{
    public partial class Material
    {
        public void SetVector(string name, Vector4 value) => m_Properties[name] = value;
        public Vector4 GetVector(string name) => m_Properties.TryGetValue(name, out object v) ? (Vector4)v : Vector4.zero;
    }

    public partial class Sprite
    {
        /// <summary>The sprite's rectangle in its texture, in pixels.</summary>
        public Rect textureRect { get; internal set; }
    }
}
