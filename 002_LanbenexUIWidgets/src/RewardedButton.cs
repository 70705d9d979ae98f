using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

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
	}

	protected override void Update()
	{
	}

	public RewardedButton()
	{
	}
}
