using System;
using UnityEngine;

namespace GameAudio
{
	/// <summary>
	/// Plays a mini-game's sound effects through one AudioSource.
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		[Serializable]
		public class Sound
		{
			public SoundType soundType;
			public AudioClip clip;
		}

		public AudioSource audioSource;

		public Sound[] sounds;

		/// <summary>
		/// A type with no clip plays nothing.
		/// </summary>
		public void PlaySound(SoundType soundType, float pitch = 1f)
		{
			Sound sound = Array.Find(this.sounds, s => s.soundType == soundType);
			if (sound == null)
			{
				return;
			}
			this.audioSource.pitch = pitch;
			this.audioSource.PlayOneShot(sound.clip);
		}
	}
}
