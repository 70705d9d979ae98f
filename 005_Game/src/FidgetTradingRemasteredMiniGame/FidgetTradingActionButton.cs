using System;
using UnityEngine;

namespace FidgetTradingRemasteredMiniGame;

public class FidgetTradingActionButton : MonoBehaviour
{
    public Renderer modelRenderer;

    public SpriteRenderer textSpriteRenderer;

    public SpriteRenderer highlightRenderer;

    public ParticleSystem hitParticle;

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
    }

    private void LateUpdate()
    {
    }

    public void SetHighlighted(float duration = -1f, bool playParticle = true)
    {
    }

    private void DeHighlight()
    {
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
