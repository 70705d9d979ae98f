using UnityEngine;

/// <summary>
/// The game's log of level ends. Global, so the name doesn't bind to UnityEngine.Logger.
/// </summary>
public static class Logger
{
	public static void EndLevel(int levelNumber, MiniGameSession.LoseType loseType)
	{
		Debug.Log("Level " + levelNumber + " ended: " + loseType);
	}
}
