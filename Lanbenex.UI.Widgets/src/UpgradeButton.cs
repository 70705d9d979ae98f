/*
 * Shows an upgrade's title and cost on a button and switches it between usable and disabled looks.
 * Awake saves the icons' starting sprites and the button's interactable flag, so SetEnabled can
 * swap to the disabled sprites and back; SetEnabled(true) relies on Awake having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Lanbenex.UI.Widgets;

public class UpgradeButton : MonoBehaviour
{
	public Button button;

	public TextMeshProUGUI titleText;

	public TextMeshProUGUI currencyText;

	public Image upgradeIconImage;

	public Image currencyIconImage;

	public Sprite upgradeIconDisabledSprite;

	public Sprite currencyIconDisabledSprite;

	private Sprite _upgradeIconOriginalSprite;

	private Sprite _currencyIconOriginalSprite;

	public bool IsEnabled
	{
		get;
		private set;
	}

	private void Awake()
	{
		_upgradeIconOriginalSprite = upgradeIconImage.sprite;
		_currencyIconOriginalSprite = currencyIconImage.sprite;
		// IsEnabled follows the button's initial interactable state until SetEnabled changes both
		// together.
		IsEnabled = button.interactable;
	}

	public void SetCurrency(int currencyAmount)
	{
		// Writes the plain integer, so 1500 shows as "1500".
		currencyText.SetText(currencyAmount.ToString());
	}

	public void SetTitleText(string text)
	{
		titleText.SetText(text);
	}

	/// <summary>
	/// A disabled button takes no clicks and shows the disabled icons; enabling it again
	/// restores the icons it had at Awake.
	/// </summary>
	public void SetEnabled(bool enabled)
	{
		IsEnabled = enabled;
		button.interactable = enabled;
		upgradeIconImage.sprite = enabled ? _upgradeIconOriginalSprite : upgradeIconDisabledSprite;
		currencyIconImage.sprite = enabled ? _currencyIconOriginalSprite : currencyIconDisabledSprite;
	}
}
