using System;
using Lanlatia.UI.UIUtilities.Extensions;
using UnityEngine;

namespace FidgetTradingRemasteredMiniGame;

public class FidgetTradingActionButton : MonoBehaviour
{
    public FidgetTradingAction action;

    public Renderer modelRenderer;

    public SpriteRenderer textSpriteRenderer;

    public SpriteRenderer highlightRenderer;

    public ParticleSystem hitParticle;

    /// <summary>Where the hand goes to press this button.</summary>
    public Transform handModelAnchor;

    /// <summary>Holds the objects the hand throws after pressing this button.</summary>
    public Transform thrownObjectContainer;

    private bool _isInteractable;

    private Color _textSpriteRendererEnabledColor;

    private Color _textSpriteRendererDisabledColor;

    private bool _isHighlighted;

    private float _highlightEndTime;

    public event Action OnClick;

    private void Awake()
    {
      // Read once in Awake, so the colour set in the scene becomes the enabled colour.
      _textSpriteRendererEnabledColor = textSpriteRenderer.color;
      // The original alpha is replaced by 0.6.
      _textSpriteRendererDisabledColor = GetDesaturizedColor(_textSpriteRendererEnabledColor).WithAlpha(0.6f);
    }

    private void OnDestroy()
    {
    }

    private void OnMouseDown()
    {
      if (_isInteractable)
        OnClick?.Invoke();
    }

    private void LateUpdate()
    {
      if (_isHighlighted && Time.time >= _highlightEndTime)
        DeHighlight();
    }

    /// <summary>A clickable button shows its text in the enabled colour, else in the disabled one.</summary>
    public void SetInteractable(bool interactable)
    {
      _isInteractable = interactable;
      textSpriteRenderer.color = interactable ? _textSpriteRendererEnabledColor : _textSpriteRendererDisabledColor;
    }

    /// <summary>Highlights the button when the result is its own action, and clears it otherwise.</summary>
    public void ShowResult(FidgetTradingAction result)
    {
      if (result == action)
        SetHighlighted();
      else
        DeHighlight();
    }

    /// <summary>Shows the other side's last action, with the highlight tinted from red at the worst deal (-0.5) to green at the best (0.5).</summary>
    public void SetDealQualityOpinion(FidgetTradingAction otherSideAction, float dealQuality)
    {
      highlightRenderer.color = Color.Lerp(Color.red, Color.green, dealQuality + 0.5f);
      ShowResult(otherSideAction);
    }

    /// <summary>A negative duration keeps the highlight until it is cleared.</summary>
    public void SetHighlighted(float duration = -1f, bool playParticle = true)
    {
      _isHighlighted = true;
      _highlightEndTime = duration < 0f ? float.PositiveInfinity : Time.time + duration;
      highlightRenderer.enabled = true;
      if (playParticle)
        hitParticle.Play();
    }

    private void DeHighlight()
    {
      _isHighlighted = false;
      highlightRenderer.enabled = false;
    }

    private Color GetDesaturizedColor(Color origColor)
    {
      float h;
      float s;
      float v;
      Color.RGBToHSV(origColor, out h, out s, out v);
      // Keeps hue and brightness but forces saturation to 0.2, so pure red (1,0,0) becomes
      // (1,0.8,0.8).
      return Color.HSVToRGB(h, 0.2f, v);
    }
}
