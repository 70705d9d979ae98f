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
		image = GetComponent<Image>();
		stageCount = numberSprites.Length;
		enabled = false;
	}

	/// <summary>
	/// Shows each number sprite for numberDuration seconds. With waitFinalSprite the final
	/// sprite follows for finalSpriteDuration before OnCountdownFinished; without it the event
	/// comes right after the last number.
	/// </summary>
	public void StartCountdown(bool waitFinalSprite)
	{
		this.waitFinalSprite = waitFinalSprite;
		countdownStartTime = Time.time;
		countdownTotalDuration = stageCount * numberDuration + (waitFinalSprite ? finalSpriteDuration : 0f);
		enabled = true;
		Update();
	}

	/// <summary>
	/// Unity calls Update only while this component is enabled and its GameObject is active.
	/// Each sprite starts at full scale and alpha and moves toward endScale and endAlpha along
	/// the curves during its own time.
	/// </summary>
	private void Update()
	{
		float elapsed = Time.time - countdownStartTime;
		if (elapsed >= countdownTotalDuration)
		{
			enabled = false;
			OnCountdownFinished?.Invoke();
			return;
		}
		int stage = (int)(elapsed / numberDuration);
		float t;
		if (stage < stageCount)
		{
			UpdateSprite(numberSprites[stage]);
			t = (elapsed - stage * numberDuration) / numberDuration;
		}
		else
		{
			UpdateSprite(finalSprite);
			t = (elapsed - stageCount * numberDuration) / finalSpriteDuration;
		}
		ApplyScale(scaleAnimationCurve.Evaluate(t));
		GetComponent<CanvasGroup>().alpha = Mathf.LerpUnclamped(1f, endAlpha, alphaAnimationCurve.Evaluate(t));
	}

	private void UpdateSprite(Sprite sprite)
	{
		image.sprite = sprite;
	}

	private void ApplyScale(float factor)
	{
		transform.localScale = Vector3.LerpUnclamped(Vector3.one, Vector3.one * endScale, factor);
	}
}
