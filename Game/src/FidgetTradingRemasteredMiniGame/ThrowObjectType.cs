namespace FidgetTradingRemasteredMiniGame
{
    /// <summary>
    /// None (0) is an ordinary item.
    /// </summary>
    public enum ThrowObjectType
    {
        None,
        VimOfJealousy
    }
}
