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
		// The setter is private, so only this class can change the value; other code can only read
		// it.
		private set;
	}

	private void Awake()
	{
	}

	public void SetCurrency(int currencyAmount)
	{
	}

	public void SetTitleText(string text)
	{
	}

	public void SetEnabled(bool enabled)
	{
	}
}
