// Stand-in for Unity's audio: AudioSource and AudioClip as plain state (nothing is heard).
namespace UnityEngine
{
    public partial class AudioClip : Object { }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip)
        {
            this.clip = clip;
            isPlaying = clip != null;
        }
    }
}
