/// <summary>
/// Description: Tutoriales are classified with their touch types, with animation beheviors
/// looking forward expansion by their touch type (double tap hold, quad tap rotate cw, swip x4) 
/// </summary>
public enum TutorialType
{
    /// <summary>
    /// None is -1, so the default value 0 means Tap, not None.
    /// </summary>
    None = -1,

    Tap = 0,
    TapNHold = 1,
    Drag = 2,

    MoveUp = 3,
    MoveDown = 4,
    MoveRight = 5,
    MoveLeft = 6,

    MoveVertical = 7,
    LeftOrRight = 8,
}
