using DG.Tweening;

namespace GardevioEvents
{
    public static class TimeManager
    {
        /// <summary>
        /// Calls the action once the delay has passed on the game clock.
        /// </summary>
        public static void CallActionWithDelay(float delay, TweenCallback action) => DOVirtual.DelayedCall(delay, action);
    }
}
