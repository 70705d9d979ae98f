using UnityEngine;

namespace Game.MiniGame.CurlShare.Scripts
{
    /// <summary>
    /// Property ids of the sticker curl shader.
    /// </summary>
    public static class SRShaders
    {
        public static readonly int tween = Shader.PropertyToID(nameof(tween));
    }
}
