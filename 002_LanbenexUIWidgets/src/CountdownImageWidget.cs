using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Lanbenex.UI.Widgets;

/// <summary>
/// Unity adds a CanvasGroup and an Image automatically when this component is added, and blocks
/// removing either while it remains.
/// </summary>
[RequireComponent(typeof(CanvasGroup), typeof(Image))]
public class CountdownImageWidget : MonoBehaviour
{
	[Header("References")]
	public Sprite[] numberSprites;

	public Sprite finalSprite;

	[Header("Animation")]
	public AnimationCurve scaleAnimationCurve;

	public float endScale;

	public AnimationCurve alphaAnimationCurve;

	public float endAlpha;

	public float numberDuration;

	public float finalSpriteDuration;

	private Image image;

	private bool waitFinalSprite;

	private float countdownStartTime;

	private float countdownTotalDuration;

	private int stageCount;

	public event Action OnCountdownFinished;

	private void Awake()
	{
	}

	public void StartCountdown(bool waitFinalSprite)
	{
	}

	/// <summary>
	/// Unity calls Update only while this component is enabled and its GameObject is active.
	/// </summary>
	private void Update()
	{
	}

	private void UpdateSprite(Sprite sprite)
	{
	}

	private void ApplyScale(float factor)
	{
	}
}
