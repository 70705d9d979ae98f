// Stand-in for Unity's shader property ids: PropertyToID and the Material calls that take an id.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader
    {
        private static readonly List<string> s_PropertyNames = new List<string>();

        public static int PropertyToID(string name)
        {
            int id = s_PropertyNames.IndexOf(name);
            if (id >= 0) return id;
            s_PropertyNames.Add(name);
            return s_PropertyNames.Count - 1;
        }

        internal static string PropertyName(int id) => s_PropertyNames[id];
    }

    public partial class Material
    {
        public void SetColor(int nameID, Color value) => SetColor(Shader.PropertyName(nameID), value);
        public Color GetColor(int nameID) => GetColor(Shader.PropertyName(nameID));
    }
}
