using Lanbenex.MarketingSDK.Core;
using Lanbenex.MarketingSDK.Core.Analytics;
using UnityEngine;

/// <summary>
/// The game's log of level ends. Global, so the name doesn't bind to UnityEngine.Logger.
/// </summary>
public static class Logger
{
	/// <summary>
	/// A lost level ends when the player moves on from it: analytics gets its failure with the time played.
	/// </summary>
	public static void EndLevel(int levelNumber, MiniGameSession.LoseType loseType)
	{
		Debug.Log("Level " + levelNumber + " ended: " + loseType);
		BaseMiniGame miniGame = GameManager.Instance.MiniGameController.ActiveMiniGame;
		MarketingSDK.Analytics.LogLevelEvent(levelNumber, miniGame.ID.ToString(), LevelStatus.Fail, miniGame.LevelTime, "LoseType", loseType.ToString());
	}
}
