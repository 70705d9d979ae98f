namespace FidgetTradingRemasteredMiniGame
{
    /// <summary>
    /// The tutorial step a trade is played in; NotInTutorial (0) outside it.
    /// </summary>
    public enum ETutorialMiniGamePhase
    {
        NotInTutorial,
        Phase8,
        Phase10,
        Phase17,
        Phase19,
        Phase20,
        Phase21,
        Phase22
    }
}
