// Stand-in for Unity's Material calls that take a shader property id.
namespace UnityEngine
{
    public partial class Material
    {
        public void SetColor(int nameID, Color value) => SetColor(Shader.PropertyName(nameID), value);
        public Color GetColor(int nameID) => GetColor(Shader.PropertyName(nameID));
    }
}
