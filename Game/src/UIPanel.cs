using UnityEngine;

/// <summary>
/// A screen of the game. UIController initializes every panel once and shows one at a time.
/// </summary>
public abstract class UIPanel : MonoBehaviour
{
	protected UIController uiController;

	protected GameManager gameManager;

	public void Initialize(UIController uiController, GameManager gameManager)
	{
		this.uiController = uiController;
		this.gameManager = gameManager;
		this.OnInitialize();
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
		this.OnShowPanel();
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	protected virtual void OnInitialize()
	{
	}

	protected virtual void OnShowPanel()
	{
	}
}
