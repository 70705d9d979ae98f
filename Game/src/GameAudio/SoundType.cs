namespace GameAudio
{
	/// <summary>
	/// The mini-games' sound effects, each mapped to a clip in SoundManager.
	/// </summary>
	public enum SoundType
	{
		OnBabyFall,
		OnBabyCry,
		OnBabyLaugh,
		OnBabyThrow,
		OnPoundStart,
		OnPoundSuccess,
		OnPoundFinish,
		ConveyourBoxComplete
	}
}
