using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Lanbenex.UI.Widgets;

/// <summary>
/// Unity adds a RectTransform automatically when this component is added and blocks removing it
/// while this component remains.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class UnlockProgressWidget : MonoBehaviour
{
	[Header("References")]
	public Image fillImage;

	public TextMeshProUGUI progressText;

	[Header("Animation")]
	public bool useTimedFill;

	public float timedFillSpeed;

	private float _timedFillTargetAmount;

	private int _timedFillDirectionSign;

	private Material _fillImageMaterial;

	public float FillAmount => fillImage.fillAmount;

	public Material FillImageMaterial => _fillImageMaterial;

	/// <summary>
	/// The delegate list holds references to subscribers, so a subscriber should unsubscribe before
	/// it is destroyed to avoid calls into dead objects.
	/// </summary>
	public event Action OnTimedFillFinished;

	/// <summary>
	/// The fill image draws with its own copy of its material, so the sprite data set on it does
	/// not reach other images.
	/// </summary>
	private void Awake()
	{
		_fillImageMaterial = new Material(fillImage.material);
		fillImage.material = _fillImageMaterial;
		fillImage.fillAmount = 0f;
	}

	public void SetSprite(Sprite sprite)
	{
		fillImage.sprite = sprite;
		UpdateSpriteRectData(sprite);
	}

	/// <summary>
	/// Hands the sprite's rectangle in its texture (xMin, yMin, xMax, yMax in pixels) to the
	/// material.
	/// </summary>
	private void UpdateSpriteRectData(Sprite sprite)
	{
		Rect rect = sprite.textureRect;
		_fillImageMaterial.SetVector("_SpriteRect", new Vector4(rect.xMin, rect.yMin, rect.xMax, rect.yMax));
	}

	/// <summary>
	/// Without timed fill the fill jumps to the value. With it, LateUpdate moves toward the value
	/// at timedFillSpeed per second and raises OnTimedFillFinished on arrival; instant jumps
	/// there at once and raises nothing.
	/// </summary>
	public void SetFill(float fillAmount, bool instant = false)
	{
		if (useTimedFill)
		{
			_timedFillTargetAmount = Mathf.Clamp01(fillAmount);
			_timedFillDirectionSign = _timedFillTargetAmount >= fillImage.fillAmount ? 1 : -1;
			if (instant)
			{
				UpdateFill(_timedFillTargetAmount);
			}
		}
		else
		{
			UpdateFill(fillAmount);
		}
	}

	private void UpdateFill(float fillAmount)
	{
		fillImage.fillAmount = fillAmount;
		if (progressText)
		{
			progressText.text = fillAmount.ToString("P0");
		}
	}

	/// <summary>
	/// Unity calls LateUpdate after every Update in the frame, so values changed in Update during
	/// that frame are already applied here.
	/// </summary>
	private void LateUpdate()
	{
		if (!useTimedFill)
		{
			return;
		}
		float currentAmount = fillImage.fillAmount;
		float targetAmount = _timedFillTargetAmount;
		if (currentAmount == targetAmount)
		{
			return;
		}
		int dir = _timedFillDirectionSign;
		currentAmount += Time.deltaTime * timedFillSpeed * dir;
		if (dir > 0 ? currentAmount >= targetAmount : currentAmount <= targetAmount)
		{
			currentAmount = targetAmount;
			OnTimedFillFinished?.Invoke();
		}
		UpdateFill(currentAmount);
	}
}
