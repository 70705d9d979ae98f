using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Coffee.UIExtensions;

namespace Lanbenex.UI.Widgets;

public class RewardedButton : GenericButton
{
	private const float ShinyEffectSpeed = 0.5f;

	/// <summary>
	/// Private and unserialized, so it stays null until code assigns it at runtime.
	/// </summary>
	private ShinyEffectForUGUI _shinyEffect;

	protected override void Start()
	{
		base.Start();
		_shinyEffect = GetComponentInChildren<ShinyEffectForUGUI>();
	}

	/// <summary>
	/// Sweeps the shine across the button once every 1 / ShinyEffectSpeed seconds.
	/// </summary>
	protected override void Update()
	{
		base.Update();
		if (_shinyEffect != null)
		{
			_shinyEffect.effectFactor = Mathf.Repeat(Time.time * ShinyEffectSpeed, 1f);
		}
	}
}
