// Stand-in for Unity's AudioSource playback position and AudioClip length: a playing source runs from 0 in real time and stops at the clip's end.
namespace UnityEngine
{
    public partial class AudioClip
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public partial class AudioSource
    {
        private bool m_WasPlaying;

        /// <summary>The playback position in seconds.</summary>
        public float time { get; set; }

        // Audio is not slowed by Time.timeScale.
        private void Update()
        {
            if (isPlaying && !m_WasPlaying) time = 0f;
            m_WasPlaying = isPlaying;
            if (!isPlaying) return;
            time += Time.unscaledDeltaTime * pitch;
            if (time < clip.length) return;
            Stop();
            time = 0f;
            m_WasPlaying = false;
        }
    }
}
