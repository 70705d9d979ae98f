namespace Minigame.BabyOiling
{
    /// <summary>
    /// Baby Oiling's phase: Start until the lotion is first applied, then LotionApply.
    /// </summary>
    public enum MinigameState
    {
        Start,
        LotionApply
    }
}
