// Stand-in for Unity's shader property ids and per-renderer property blocks, as plain state.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader
    {
        private static readonly List<string> s_PropertyNames = new List<string>();

        /// <summary>One id a name, the same on every call.</summary>
        public static int PropertyToID(string name)
        {
            int id = s_PropertyNames.IndexOf(name);
            if (id >= 0) return id;
            s_PropertyNames.Add(name);
            return s_PropertyNames.Count - 1;
        }

        internal static string PropertyName(int id) => s_PropertyNames[id];
    }

    public sealed partial class MaterialPropertyBlock
    {
        public void SetFloat(int nameID, float value) => SetFloat(Shader.PropertyName(nameID), value);

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Properties.Clear();
            foreach (KeyValuePair<string, object> p in other.m_Properties) m_Properties[p.Key] = p.Value;
        }
    }

    public partial class Renderer
    {
        private readonly MaterialPropertyBlock m_PropertyBlock = new MaterialPropertyBlock();

        /// <summary>The block's values are copied, as Unity does.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties) => m_PropertyBlock.CopyFrom(properties);
    }
}
