/// <summary>
/// Splits minigames into Regular and Bonus; Regular is 0 and so the default.
/// </summary>
public enum MiniGameType
{
    Regular,
    Bonus
}
