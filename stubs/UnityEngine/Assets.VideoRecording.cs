// Stand-in for Unity's texture and audio clip assets: blank placeholders.
namespace UnityEngine
{
    public partial class Texture : Object { }

    public partial class Texture2D : Texture { }

    public partial class AudioClip : Object { }
}
