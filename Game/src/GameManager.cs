using System.Collections;
using Lanbenex.InputHandler;
using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Analytics;
using MoreMountains.NiceVibrations;
using UnityEngine;

/// <summary>
/// The boot scene's manager and the game's start: loads the save, sets up the mini-games and the
/// panels, and moves the game between menu, play, finish and lose.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance { get; private set; }

	[SerializeField] private GameData gameData;
	[SerializeField] private MiniGameController miniGameController;
	[SerializeField] private UIController uiController;
	[SerializeField] private RenderSettingsChanger renderSettingsChanger;
	[SerializeField] private DynamicSettings dynamicSettings;

	private readonly SaveManager _saveManager = new SaveManager();

	public GameData GameData => this.gameData;
	public MiniGameController MiniGameController => this.miniGameController;
	public GameState GameState { get; private set; }

	/// <summary>
	/// The scene's input source and its axis of the frame.
	/// </summary>
	public InputManager InputHandler => InputManager.Instance;
	public Vector2 GetAxisData => this.InputHandler.Axis;

	/// <summary>
	/// Flags Baby Oiling sets while the lotion is applied; nothing reads them yet.
	/// </summary>
	public bool AverageTimer { get; set; }
	public bool ChildSwaddlingCompleted { get; set; }
	public bool SetTimer { get; set; }

	/// <summary>
	/// The 1-based number of the level in play; level testing shows the controller's test number.
	/// </summary>
	public int LevelNumber => this.miniGameController.enableLevelTesting
		? this.miniGameController.testLevelTextNumber
		: this.gameData.PlayerLinearLevelIndex + 1;

	public static int GamePoints => Instance.gameData.GamePoints;

	/// <summary>
	/// Every mini-game UI under the gameplay panel, active or not.
	/// </summary>
	public static BaseMiniGameUI[] GetMiniGameUIs() => Instance.uiController.gameplayPanel.GetComponentsInChildren<BaseMiniGameUI>(true);

	private void Awake()
	{
		Instance = this;
		this.GameState = GameState.Loading;
	}

	/// <summary>
	/// Remote config sets the frame rate, the performance minimum and the level order, so the boot goes on once the
	/// marketing SDK has loaded it.
	/// </summary>
	private IEnumerator Start()
	{
		this._saveManager.LoadData(this.gameData);
		if (this.miniGameController.enableLevelTesting)
		{
			this.gameData.GamePoints = this.miniGameController.testLevelGamePoints;
		}

		yield return new WaitUntil(() => MarketingSDK.RemoteConfig != null && MarketingSDK.RemoteConfig.IsLoadingCompleted);

		Application.targetFrameRate = RemoteConfigs.TargetFrameRate;
		this.dynamicSettings.Initialize(RemoteConfigs.PerformanceMinFPS);

		this.miniGameController.InitializeAfterLoading(this.gameData);
		this.miniGameController.OnMiniGameStarted += this.MiniGameController_OnMiniGameStarted;
		this.miniGameController.OnMiniGameFinished += this.MiniGameController_OnMiniGameFinished;
		this.miniGameController.OnMiniGameFailed += this.MiniGameController_OnMiniGameFailed;
		this.miniGameController.OnGamePointsChanged += this.MiniGameController_OnGamePointsChanged;
		this.miniGameController.OnVibrationRequested += this.PlayVibration;

		this.uiController.Initialize(this);
		this.GameState = GameState.Menu;
		this.uiController.ShowPanel(this.uiController.menuPanel);
	}

	/// <summary>
	/// Clears the last level and starts the one at the player's index, or the test id when level
	/// testing is on in the debug options or the controller.
	/// </summary>
	public void PlayLevel()
	{
		this.miniGameController.ClearLevel();

		int miniGameId;
		if (SROptions.Current.EnableLevelTesting)
		{
			miniGameId = SROptions.Current.TestLevelId;
		}
		else if (this.miniGameController.enableLevelTesting)
		{
			miniGameId = this.miniGameController.testMiniGameId;
		}
		else
		{
			var levelList = this.miniGameController.LevelList;
			miniGameId = levelList[this.gameData.PlayerLinearLevelIndex % levelList.Count].ID;
		}

		this.miniGameController.CreateLevel(miniGameId);
		this.renderSettingsChanger.ChangeRenderSettings(this.miniGameController.ActiveMiniGame.customRenderSettings);
		this.GameState = GameState.Gameplay;
		this.miniGameController.StartLevel();
	}

	/// <summary>
	/// Clears the saved progress and loads the first-run defaults in its place.
	/// </summary>
	public void ResetLevel()
	{
		this._saveManager.ResetSaveData();
		this.gameData.SaveData = new SaveData();
		this._saveManager.LoadData(this.gameData);
	}

	public void PlayVibration(HapticTypes hapticType)
	{
		if (PlayerPrefs.GetInt(PlayerPrefKeys.IsVibrationEnabled, 1) == 1)
		{
			MMVibrationManager.Haptic(hapticType);
		}
	}

	private void MiniGameController_OnMiniGameStarted(BaseMiniGame miniGame)
	{
		Debug.Log("Level " + this.LevelNumber + " started: " + miniGame.name);
		MarketingSDK.Analytics.LogLevelEvent(this.LevelNumber, miniGame.ID.ToString(), LevelStatus.Start, null);
	}

	/// <summary>
	/// Advances and saves the progress; an interstitial, when one can show, comes before the next level, which
	/// follows on a later frame, once the finished game's round has closed.
	/// </summary>
	private void MiniGameController_OnMiniGameFinished(BaseMiniGame miniGame)
	{
		Debug.Log("Level " + this.LevelNumber + " finished in " + miniGame.LevelTime.ToString("0.0") + " s");
		MarketingSDK.Analytics.LogLevelEvent(this.LevelNumber, miniGame.ID.ToString(), LevelStatus.Success, miniGame.LevelTime);
		this.gameData.PreviousLevelTime.Remove(miniGame.ID);
		this.gameData.PlayerLinearLevelIndex++;
		this._saveManager.SaveData(this.gameData);
		this.GameState = GameState.Finish;
		MarketingSDK.Ads.ShowInterstitial(() => this.Invoke(nameof(PlayNextLevel), 0f));
	}

	private void PlayNextLevel()
	{
		this.uiController.ShowOrHideInitialPanels(null);
	}

	/// <summary>
	/// Keeps the level time for the retry and shows the lose panel.
	/// </summary>
	private void MiniGameController_OnMiniGameFailed(BaseMiniGame miniGame)
	{
		Debug.Log("Level " + this.LevelNumber + " failed");
		this.gameData.PreviousLevelTime[miniGame.ID] = miniGame.LevelTime;
		this.GameState = GameState.Lose;
		this.uiController.ShowPanel(this.uiController.losePanel);
	}

	private void MiniGameController_OnGamePointsChanged(int change, bool playAnimation)
	{
		this.gameData.GamePoints += change;
		this._saveManager.SaveData(this.gameData);
	}
}
