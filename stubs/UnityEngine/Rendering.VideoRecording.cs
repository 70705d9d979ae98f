// Stand-in for Unity's MaterialPropertyBlock, CommandBuffer and RenderTargetIdentifier as plain state: a command buffer keeps the blits given to it.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class MaterialPropertyBlock
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => m_Properties[name] = value;
        public float GetFloat(string name) => m_Properties.TryGetValue(name, out object v) ? (float)v : 0f;
        public void SetColor(string name, Color value) => m_Properties[name] = value;
        public Color GetColor(string name) => m_Properties.TryGetValue(name, out object v) ? (Color)v : default;
    }
}

namespace UnityEngine.Rendering
{
    public partial struct RenderTargetIdentifier
    {
        /// <summary>
        /// Only the name ID is kept, so an identifier here always stands for a shader property
        /// name, while Unity's can also stand for a texture or a built-in target.
        /// </summary>
        internal readonly int m_NameID;

        public RenderTargetIdentifier(int nameID) { m_NameID = nameID; }

        public static implicit operator RenderTargetIdentifier(int nameID) => new RenderTargetIdentifier(nameID);
    }

    public partial class CommandBuffer
    {
        /// <summary>The full-screen blits recorded, in order.</summary>
        internal readonly List<(RenderTargetIdentifier source, RenderTargetIdentifier destination, Material material, MaterialPropertyBlock properties, int pass)> m_Blits =
            new List<(RenderTargetIdentifier, RenderTargetIdentifier, Material, MaterialPropertyBlock, int)>();
    }
}
