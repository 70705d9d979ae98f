/*
 * Marks whose turn it is; None is 0, so it is the default value.
 */
namespace FidgetTradingRemasteredMiniGame
{
    public enum FidgetTradingTurnState
    {
        None,
        MainPlayer,
        Opponent
    }
}
