/*
 * Base behaviour for one mini-game round. StartMiniGame resets the state flags, restores the
 * level's saved time, runs the subclass hook and raises OnMiniGameStarted. Subclasses end a round
 * with FinishMiniGame or FailMiniGame. Each marks the round decided at once, then after a delay
 * adds the elapsed time to LevelTime and raises events. Vibration, points and tutorials are only
 * raised as events for listeners to handle.
 */
using System;
using DG.Tweening;
using GameAudio;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.Serialization;

public abstract class BaseMiniGame : MonoBehaviour
{
	[Header("Reward")]
	public int ID;
	public MiniGameType miniGameType;
	
	[FormerlySerializedAs("backgroundColor")]
	public RenderSettingsChanger.CustomRenderSettings customRenderSettings;
	
	[Header("GameObject")]
	public Camera miniGameCamera;

	public SoundManager soundManager;

	public MiniGameConfig MiniGameConfig;

	/// <summary>
	/// Names of this game's UIs under the gameplay panel, shown while it plays.
	/// </summary>
	public string[] MiniGameUIs;

	public ParticleSystem finishLevelParticle;

	public bool IsActive { get; private set; }
	/// <summary>True once the round is won, until the next start.</summary>
	public bool IsCompleted { get; private set; }
	/// <summary>True from the call of FinishMiniGame or FailMiniGame until the next start: the round is decided.</summary>
	public bool IsWaitingForEnd { get; private set; }
	
	// Level data
	public float LevelTime { get; private set; }
	protected GameData GameData { get; private set; }
	
	public event Action<BaseMiniGame> OnMiniGameStarted;
	public event Action<BaseMiniGame> OnMiniGameFinished;
	public event Action<BaseMiniGame> OnMiniGameFailed;
	
	// Common events
	public event Action<HapticTypes> OnVibrationRequested;
	public event Action<int, bool> OnGamePointsChangeRequested;
	public event Action<BaseMiniGame> OnMiniGamePreFinished;
	public event Action<TutorialType, Vector2?> OnShowTutorialRequested;
	public event Action OnHideTutorialRequested;

	private float _levelStartTime;

	public void StartMiniGame(GameData gameData)
	{
		IsActive = true;
		// A replayed instance must not report the previous round's outcome.
		IsCompleted = IsWaitingForEnd = false;

		GameData = gameData;
		// A level starts from the time kept by its failed tries, or from zero.
		LevelTime = GameData.PreviousLevelTime.TryGetValue(ID, out var result) ? result : 0f;

		// UpdateLevelTime subtracts this mark. For example, a start at 10s and an end callback at
		// 25s add 15 to LevelTime.
		_levelStartTime = Time.time;
		OnMiniGameStart();
		OnMiniGameStarted?.Invoke(this);
	}

	protected virtual void OnMiniGameStart()
	{
	}

	protected void FinishMiniGame(float delay, Action endAction = null)
	{
		IsWaitingForEnd = true;
		// SetUpdate(true) runs the sequence on unscaled time, so the delay still elapses while
		// timeScale is zero. OnKill clears IsActive once DOTween's default auto-kill removes the
		// finished sequence.
		DOTween.Sequence()
			.AppendInterval(delay)
			.AppendCallback(() =>
			{
				// Pre-finish listeners run before the time update, so they still see the old
				// LevelTime.
				OnMiniGamePreFinished?.Invoke(this);
				UpdateLevelTime();
			})
			.SetUpdate(true)
			.AppendCallback(() =>
			{
				IsCompleted = true;
				// endAction runs before OnMiniGameFinished listeners.
				endAction?.Invoke();
				OnMiniGameFinished?.Invoke(this);
			})
			.OnKill(() => IsActive = false);
	}

	public virtual void RetryMiniGame()
	{
		
	}

	public virtual void SkipMiniGame()
	{
		
	}
	
	protected void FailMiniGame(float delay)
	{
		IsWaitingForEnd = true;
		DOTween.Sequence()
			.AppendInterval(delay)
			.AppendCallback(() =>
			{
				// The time is added before OnMiniGameFailed, so listeners see LevelTime including
				// this try.
				UpdateLevelTime();
				OnMiniGameFailed?.Invoke(this);
			})
			.AppendCallback(() => Vibrate(HapticTypes.Failure))
			.SetUpdate(true)
			.OnKill(() => IsActive = false);
	}

	protected void Vibrate(HapticTypes hapticTypes) => OnVibrationRequested?.Invoke(hapticTypes);
	protected void GainGamePoints(int points, bool playAnimation = true) => OnGamePointsChangeRequested?.Invoke(points, playAnimation);
	/// <summary>
	/// Negating the argument means a negative value passed here gains points.
	/// </summary>
	protected void LoseGamePoints(int points, bool playAnimation = true) => OnGamePointsChangeRequested?.Invoke(-points, playAnimation);

	protected void ShowTutorial(TutorialType tutorialType, Vector2? viewportPosition = null) => OnShowTutorialRequested?.Invoke(tutorialType, viewportPosition);
	protected void HideTutorial() => OnHideTutorialRequested?.Invoke();
	
	#region Time

	private void UpdateLevelTime()
	{
		// Time.time is scaled, and the span includes the end delay. For example, a start at 10, a
		// finish call at 24 with delay 1, and a callback at 25 add 15.
		float levelTime = Time.time - _levelStartTime;
		LevelTime += levelTime;
	}

	#endregion
}
