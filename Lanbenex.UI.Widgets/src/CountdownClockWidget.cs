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
		_originalFillColor = fillImage.color;
		_originalTextColor = timerText.color;
		IsCountdownActive = false;
	}

	/// <summary>
	/// Restarts from the full duration with a full clock and the original colours; the finish
	/// time is fixed against Time.time.
	/// </summary>
	public void StartCountdown(float durationInSeconds)
	{
		_preFormatedTotalSeconds = -1;
		DurationInSeconds = durationInSeconds;
		_countdownFinishTime = Time.time + DurationInSeconds;
		TimeLeft = DurationInSeconds;
		TimeLeftClamped = TimeLeft;
		fillImage.fillAmount = 1f;
		ApplyTimeFormat(TimeLeft);
		fillImage.color = _originalFillColor;
		timerText.color = _originalTextColor;
		IsCountdownActive = true;
	}

	/// <summary>
	/// Runs after all Update calls in the frame. The clock empties as time runs out, and the
	/// finish event fires once, in the frame TimeLeft first reaches zero.
	/// </summary>
	private void LateUpdate()
	{
		if (!IsCountdownActive)
		{
			return;
		}
		TimeLeft = _countdownFinishTime - Time.time;
		TimeLeftClamped = Mathf.Clamp(TimeLeft, 0f, DurationInSeconds);
		fillImage.fillAmount = TimeLeftClamped / DurationInSeconds;
		ApplyTimeFormat(TimeLeftClamped);
		ApplyWarning(TimeLeft);
		if (TimeLeft <= 0f)
		{
			IsCountdownActive = false;
			TimeLeft = 0f;
			OnCountdownFinished?.Invoke();
		}
	}

	/// <summary>
	/// Whole seconds left, rewritten only when they change.
	/// </summary>
	private void ApplyTimeFormat(float timeLeft)
	{
		int seconds = (int)timeLeft;
		if (seconds == _preFormatedTotalSeconds)
		{
			return;
		}
		_preFormatedTotalSeconds = seconds;
		switch (timerFormat)
		{
		case TimerFormat.SecondMinDigit:
			timerText.SetText(string.Format("{0}", seconds));
			break;
		case TimerFormat.SecondTwoDigit:
			timerText.SetText(string.Format("{0:00}", seconds));
			break;
		case TimerFormat.SecondThreeDigit:
			timerText.SetText(string.Format("{0:000}", seconds));
			break;
		}
	}

	/// <summary>
	/// In the last warningDuration seconds the clock and the text take the warning colour.
	/// </summary>
	private void ApplyWarning(float timeLeft)
	{
		if (!useWarning || timeLeft > warningDuration)
		{
			return;
		}
		fillImage.color = warningColor;
		timerText.color = warningColor;
	}
}
