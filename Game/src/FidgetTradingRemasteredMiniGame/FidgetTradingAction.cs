/*
 * Lists a trade turn's actions; Deny is 0 and so the default, while None is 4.
 */
namespace FidgetTradingRemasteredMiniGame
{
    public enum FidgetTradingAction
    {
        Deny,
        More,
        Trade,
        Throw,
        None
    }
}
