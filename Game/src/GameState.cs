/// <summary>
/// Top-level game phases; None is 0 and so the default value of a field of this type.
/// </summary>
public enum GameState
{
    None,
    Loading,
    Menu,
    Gameplay,
    Finish,
    Lose
}
