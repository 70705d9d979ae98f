/*
 * Keeps the mini games in a table keyed by ID and builds the play order from the saved game data.
 * It passes each game's events on to outside listeners. Call InitializeAfterLoading before
 * anything else, because it builds the ID table that CreateLevel reads. After that, a round runs
 * CreateLevel, then StartLevel, then ClearLevel. Start, finish, fail and vibration handlers are
 * attached to every game once. Points and tutorial handlers are attached only to the game that is
 * running. IsActive is true from a game's start until it finishes or fails.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.NiceVibrations;

public class MiniGameController : MonoBehaviour
{
    [Header("Level Testing")] public bool enableLevelTesting;
    public int testMiniGameId;
    public int testLevelTextNumber;
    public int testLevelGamePoints;
    [Header("Other")] public BaseMiniGame[] miniGames;

    /// <summary>
    /// Follows the order string, so repeats are kept: "3,1,3" gives the game with ID 3, then ID 1,
    /// then ID 3 again.
    /// </summary>
    public List<BaseMiniGame> LevelList { get; private set; } = new List<BaseMiniGame>();
    public bool IsActive { get; private set; }
    public BaseMiniGame ActiveMiniGame { get; private set; }
    private GameData _gameData;
    /// <summary>
    /// Built in ParseLevelList. If two games share an ID, the later one in miniGames replaces the
    /// earlier one.
    /// </summary>
    private Dictionary<int, BaseMiniGame> _miniGameIdTable;

    #region Events

    public event Action<HapticTypes>                      OnVibrationRequested;
    public event Action<BaseMiniGame>           OnMiniGameStarted;
    public event Action<BaseMiniGame>           OnMiniGameFinished;
    public event Action<BaseMiniGame>           OnMiniGameFailed;
    public event Action<int, bool>               OnGamePointsChanged;
    public event Action<TutorialType, Vector2?> OnShowTutorialRequested;
    public event Action OnHideTutorialRequested;

    #endregion

    #region Level Initialize

    private void Awake()
    {
        IsActive = false;
    }

    /// <summary>
    /// Every game starts hidden. Call this only once, because each call attaches another set of
    /// handlers to every game.
    /// </summary>
    private void InitializeLevels()
    {
        foreach (BaseMiniGame miniGame in miniGames)
        {
            // Initialize levels.
            miniGame.gameObject.SetActive(false);

            // Subscribe level events.
            miniGame.OnVibrationRequested += MiniGame_OnVibrationRequested;
            miniGame.OnMiniGameStarted += MiniGame_OnMiniGameStarted;
            miniGame.OnMiniGameFinished += MiniGame_OnMiniGameFinished;
            miniGame.OnMiniGameFailed += MiniGame_OnMiniGameFailed;
        }
    }

    private void MiniGame_OnVibrationRequested(HapticTypes hapticTypes)
    {
        OnVibrationRequested?.Invoke(hapticTypes);
    }

    private void MiniGame_OnMiniGameStarted(BaseMiniGame sender)
    {
        IsActive = true;
        OnMiniGameStarted?.Invoke(sender);
    }

    /// <summary>
    /// Listeners to OnMiniGameFinished still read IsActive as true. Listeners to OnMiniGameFailed
    /// already read it as false.
    /// </summary>
    private void MiniGame_OnMiniGameFinished(BaseMiniGame sender)
    {
        OnMiniGameFinished?.Invoke(sender);
        IsActive = false;
    }

    private void MiniGame_OnMiniGameFailed(BaseMiniGame sender)
    {
        IsActive = false;
        OnMiniGameFailed?.Invoke(sender);
    }

    public void InitializeAfterLoading(GameData gameData)
    {
        _gameData = gameData;
        InitializeLevels();
        ParseLevelList(_gameData.MiniGameOrder);
    }

    private void ParseLevelList(string levelOrder)
    {
        LevelList.Clear();
        _miniGameIdTable = new Dictionary<int, BaseMiniGame>();

        foreach (BaseMiniGame miniGame in miniGames)
        {
            _miniGameIdTable[miniGame.ID] = miniGame;
        }

        // Each comma-separated entry is turned into an ID and looked up. An entry that is not a
        // number throws FormatException. An ID that no game has throws KeyNotFoundException, which
        // stops loading.
        string[] levelNumbers = levelOrder.Split(',');

        foreach (string levelNumberString in levelNumbers)
        {
            int levelNumber = Convert.ToInt32(levelNumberString);
            BaseMiniGame level = _miniGameIdTable[levelNumber];
            LevelList.Add(level);
        }
    }

    #endregion

    #region Level Actions

    /// <summary>
    /// Does nothing before the first CreateLevel. ActiveMiniGame is not reset to null, so it keeps
    /// pointing at the hidden game.
    /// </summary>
    public void ClearLevel()
    {
        if (ActiveMiniGame != null)
        {
            UnsubscribeMiniGameEvents();
            ActiveMiniGame.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does not hide the previous game, so call ClearLevel first. IsActive stays false until the
    /// game raises its own start event.
    /// </summary>
    public void CreateLevel(int miniGameId)
    {
        BaseMiniGame level = _miniGameIdTable[miniGameId];
        level.gameObject.SetActive(true);
        IsActive = false;
        ActiveMiniGame = level;
    }

    /// <summary>
    /// Requires CreateLevel first. The points and tutorial handlers are subscribed before the
    /// game starts, so what it asks for at its start is relayed too. Pair each call with one
    /// ClearLevel, since each call adds another points handler.
    /// </summary>
    public void StartLevel()
    {
        ActiveMiniGame.gameObject.SetActive(true);
        SubscribeMiniGameEvents();
        ActiveMiniGame.StartMiniGame(_gameData);
    }

    #endregion



    /// <summary>
    /// Only the points and tutorial events are tied to the active game. Lifecycle events are
    /// subscribed for all games in InitializeLevels.
    /// </summary>
    private void SubscribeMiniGameEvents()
    {

        // Without an active game there is nothing to attach to, so the call does nothing.
        if (ActiveMiniGame == null)
            return;

        ActiveMiniGame.OnGamePointsChangeRequested += MiniGame_OnGamePointsChangeRequested;
        ActiveMiniGame.OnShowTutorialRequested += MiniGame_OnShowTutorialRequested;
        ActiveMiniGame.OnHideTutorialRequested += MiniGame_OnHideTutorialRequested;

    }

    private void UnsubscribeMiniGameEvents()
    {

        if (ActiveMiniGame == null)
            return;

        ActiveMiniGame.OnGamePointsChangeRequested -= MiniGame_OnGamePointsChangeRequested;
        ActiveMiniGame.OnShowTutorialRequested -= MiniGame_OnShowTutorialRequested;
        ActiveMiniGame.OnHideTutorialRequested -= MiniGame_OnHideTutorialRequested;


    }




    private void MiniGame_OnGamePointsChangeRequested(int change, bool playAnimation)
    {
        OnGamePointsChanged?.Invoke(change, playAnimation);
    }

    private void MiniGame_OnShowTutorialRequested(TutorialType tutorialType, Vector2? viewportPosition)
    {
        OnShowTutorialRequested?.Invoke(tutorialType, viewportPosition);
    }

    private void MiniGame_OnHideTutorialRequested()
    {
        OnHideTutorialRequested?.Invoke();
    }
    
 
}
