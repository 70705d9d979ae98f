/*
 * Swipe directions for input handling; None is 0 and so the default.
 */
namespace Lanbenex.InputHandler
{
    public enum SwipeDirection
    {
        None,
        Left,
        Right,
        Up,
        Down
    }
}
