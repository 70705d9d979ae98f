using System;
using UnityEngine;

namespace Game.MiniGame.FigureSorting
{
    /// <summary>
    /// Plays the sorting game's sound effects through one AudioSource.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        [Serializable]
        public class Sound
        {
            public Audios audio;
            public AudioClip clip;
        }

        public static AudioManager Instance { get; private set; }

        public AudioSource audioSource;
        public Sound[] sounds;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// A sound with no clip plays nothing.
        /// </summary>
        public void PlayAudio(Audios audio)
        {
            Sound sound = Array.Find(sounds, s => s.audio == audio);
            if (sound == null)
            {
                return;
            }
            audioSource.PlayOneShot(sound.clip);
        }
    }
}
