using UnityEngine;

namespace Vivid
{
    /// <summary>
    /// Plays the UI's sound effects through one AudioSource.
    /// </summary>
    public class UISoundManager : MonoBehaviour
    {
        public static UISoundManager instance { get; private set; }

        public AudioSource audioSource;
        public AudioClip stageMadeClip;

        private void Awake()
        {
            instance = this;
        }

        public void PlayUXSound_StageMade()
        {
            audioSource.PlayOneShot(stageMadeClip);
        }
    }
}
