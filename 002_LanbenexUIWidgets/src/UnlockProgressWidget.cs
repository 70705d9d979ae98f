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

	public float FillAmount => default(float);

	public Material FillImageMaterial => null;

	/// <summary>
	/// The delegate list holds references to subscribers, so a subscriber should unsubscribe before
	/// it is destroyed to avoid calls into dead objects.
	/// </summary>
	public event Action OnTimedFillFinished;

	private void Awake()
	{
	}

	public void SetSprite(Sprite sprite)
	{
	}

	private void UpdateSpriteRectData(Sprite sprite)
	{
	}

	public void SetFill(float fillAmount, bool instant = false)
	{
	}

	private void UpdateFill(float fillAmount)
	{
	}

	/// <summary>
	/// Unity calls LateUpdate after every Update in the frame, so values changed in Update during
	/// that frame are already applied here.
	/// </summary>
	private void LateUpdate()
	{
	}
}
