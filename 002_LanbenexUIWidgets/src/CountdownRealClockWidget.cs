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
	}

	public void StartCountdown(DateTime endTime, TimeSpan timePeriod)
	{
	}

	/// <summary>
	/// Runs after all Update calls in the frame, and only while the component is enabled.
	/// </summary>
	private void LateUpdate()
	{
	}

	private void ResetCountdown()
	{
	}
}
