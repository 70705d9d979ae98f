/*
 * Fades a canvas group in: PlayFadeIn, called directly or from OnEnable when playFadeInOnEnable is
 * set, zeroes alpha and records the start time, then Update drives alpha each frame until it
 * reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace Lanbenex.UI.Widgets;

public class NoThanksButton : MonoBehaviour
{
	public CanvasGroup parentCanvasGroup;

	public bool playFadeInOnEnable;

	public float fadeInDelay;

	public float fadeInDuration;

	private bool isFadeInAnimationActive;

	private float fadeInAnimationStartTime;

	private void Awake()
	{
	}

	private void OnEnable()
	{
		if (playFadeInOnEnable)
		{
			PlayFadeIn();
		}
	}

	/// <summary>
	/// The group stays hidden for fadeInDelay seconds, then its alpha rises to 1 over
	/// fadeInDuration.
	/// </summary>
	private void Update()
	{
		if (!isFadeInAnimationActive)
		{
			return;
		}
		// With delay 0.5 and duration 2, one second in gives t = 0.25; during the delay t is
		// negative and clamps to alpha 0.
		float t = (Time.time - fadeInAnimationStartTime - fadeInDelay) / fadeInDuration;
		parentCanvasGroup.alpha = Mathf.Clamp01(t);
		if (t >= 1f)
		{
			isFadeInAnimationActive = false;
		}
	}

	public void PlayFadeIn()
	{
		parentCanvasGroup.alpha = 0f;
		fadeInAnimationStartTime = Time.time;
		isFadeInAnimationActive = true;
	}
}
