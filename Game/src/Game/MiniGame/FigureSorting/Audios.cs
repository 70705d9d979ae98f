namespace Game.MiniGame.FigureSorting
{
    /// <summary>
    /// The sorting game's sound effects, each mapped to a clip in AudioManager.
    /// </summary>
    public enum Audios
    {
        MINIGAME_SELECT_3D,
        MINIGAME_SUCCESS_3D,
        MINIGAME_ADD_3D,
        MINIGAME_DESELECT_3D,
        MINIGAME_DROP_3D
    }
}
