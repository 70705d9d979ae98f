/*
 * Internal two-phase state, Targeting then Throwing, kept apart from the global GameState by its
 * namespace.
 */
namespace Game.MiniGame.CircleThrower
{
    internal enum GameState
    {
        Targeting,
        Throwing
    }
}
