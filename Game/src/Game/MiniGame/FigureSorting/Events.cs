/*
 * Holds the string names the figure-sorting code sends and listens for. Each constant's value is
 * the same text as its name, so code that refers to the constant instead of a literal gets a
 * compile error on a misspelt event name.
 */
namespace Game.MiniGame.FigureSorting
{
    /// <summary>
    /// The names of the events the figures send through EventManager.
    /// </summary>
    public static class Events
    {
        public const string MINIGAME_SELECT_3D = "MINIGAME_SELECT_3D";
        public const string MINIGAME_DESELECT_3D = "MINIGAME_DESELECT_3D";
        public const string MINIGAME_COMPLETED_STICK_3D = "MINIGAME_COMPLETED_STICK_3D";
        public const string MINIGAME_STICK_DONE = "MINIGAME_STICK_DONE";
        public const string MINIGAME_DROP_3D_OTHER = "MINIGAME_DROP_3D_OTHER";
        public const string SHIFT_3D_LIGHT_TEST = "SHIFT_3D_LIGHT_TEST";
        public const string MINIGAME_DERESERVE_3D = "MINIGAME_DERESERVE_3D";
    }
}
