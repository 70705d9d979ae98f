using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets;

public class CountdownClockWidget : MonoBehaviour
{
	public enum TimerFormat
	{
		SecondMinDigit,
		SecondTwoDigit,
		SecondThreeDigit
	}

	[Header("References")]
	public Image fillImage;

	public TextMeshProUGUI timerText;

	[Header("Timer")]
	public TimerFormat timerFormat;

	[Header("Warning")]
	public bool useWarning;

	public float warningDuration;

	public Color warningColor;

	private Color _originalFillColor;

	private Color _originalTextColor;

	private float _countdownFinishTime;

	private int _preFormatedTotalSeconds;

	public bool IsCountdownActive { get; private set; }

	public float DurationInSeconds { get; private set; }

	public float TimeLeft { get; private set; }

	public float TimeLeftClamped { get; private set; }

	/// <summary>
	/// Handlers stay referenced by this widget until removed. Unsubscribe when the listener goes
	/// away.
	/// </summary>
	public event Action OnCountdownFinished;

	private void Awake()
	{
	}

	public void StartCountdown(float durationInSeconds)
	{
	}

	/// <summary>
	/// Runs after all Update calls in the frame.
	/// </summary>
	private void LateUpdate()
	{
	}

	private void ApplyTimeFormat(float timeLeft)
	{
	}

	private void ApplyWarning(float timeLeft)
	{
	}
}
