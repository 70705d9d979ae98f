using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Lanbenex.UI.Widgets;

public class CountdownRealClockWidget : MonoBehaviour
{
	[Header("References")]
	public Image fillImage;

	public TextMeshProUGUI timerText;

	private TimeSpan _lastCountdownTimeSpan;

	public bool IsCountdownActive { get; private set; }

	public DateTime EndTime { get; private set; }

	public TimeSpan TimePeriod { get; private set; }

	/// <summary>
	/// Subscribers remain referenced by this widget until they unsubscribe.
	/// </summary>
	public event Action OnCountdownFinished;

	private void Awake()
	{
		ResetCountdown();
	}

	/// <summary>
	/// Counts down to endTime on the device clock; the fill shows the time left as a share of
	/// timePeriod.
	/// </summary>
	public void StartCountdown(DateTime endTime, TimeSpan timePeriod)
	{
		ResetCountdown();
		EndTime = endTime;
		TimePeriod = timePeriod;
		IsCountdownActive = true;
	}

	/// <summary>
	/// Runs after all Update calls in the frame, and only while the component is enabled.
	/// The text shows hours, minutes and seconds left and is rewritten only when the whole
	/// second changes.
	/// </summary>
	private void LateUpdate()
	{
		if (!IsCountdownActive)
		{
			return;
		}
		TimeSpan timeLeft = EndTime - DateTime.Now;
		if (timeLeft < TimeSpan.Zero)
		{
			timeLeft = TimeSpan.Zero;
		}
		fillImage.fillAmount = (float)(timeLeft.TotalSeconds / TimePeriod.TotalSeconds);
		TimeSpan wholeSeconds = TimeSpan.FromSeconds(Math.Floor(timeLeft.TotalSeconds));
		if (wholeSeconds != _lastCountdownTimeSpan)
		{
			_lastCountdownTimeSpan = wholeSeconds;
			timerText.SetText(string.Format("{0:00}:{1:00}:{2:00}", (int)wholeSeconds.TotalHours, wholeSeconds.Minutes, wholeSeconds.Seconds));
		}
		if (timeLeft == TimeSpan.Zero)
		{
			IsCountdownActive = false;
			OnCountdownFinished?.Invoke();
		}
	}

	private void ResetCountdown()
	{
		IsCountdownActive = false;
		_lastCountdownTimeSpan = TimeSpan.MinValue;
	}
}
