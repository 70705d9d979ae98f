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

	/// <summary>
	/// Private and unmarked, so Unity neither serializes nor shows it; each instance starts with
	/// false.
	/// </summary>
	private bool isFadeInAnimationActive;

	private float fadeInAnimationStartTime;

	private void Awake()
	{
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
	}

	public void PlayFadeIn()
	{
	}
}
