/// <summary>
/// A play of one mini-game level.
/// </summary>
public static class MiniGameSession
{
	public enum LoseType
	{
		Use_Move_Limit
	}
}
