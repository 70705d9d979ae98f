/*
 * Item states for the matching game; None is 0 and so the default.
 */
namespace Game.MiniGame.BabyMatch
{
    public enum ItemStatus
    {
        None,
        Selected,
        Marked
    }
}
