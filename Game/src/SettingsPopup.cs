using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's settings: a vibration toggle kept in the IsVibrationEnabled pref (on by default).
/// </summary>
public class SettingsPopup : MonoBehaviour
{
	public Toggle vibrationToggle;

	public Button closeButton;

	private void Awake()
	{
		this.vibrationToggle.onValueChanged.AddListener(this.VibrationToggleChanged);
		this.closeButton.onClick.AddListener(this.Hide);
	}

	public void Show()
	{
		this.vibrationToggle.SetIsOnWithoutNotify(PlayerPrefs.GetInt(PlayerPrefKeys.IsVibrationEnabled, 1) == 1);
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	private void VibrationToggleChanged(bool isOn)
	{
		PlayerPrefs.SetInt(PlayerPrefKeys.IsVibrationEnabled, isOn ? 1 : 0);
	}
}
