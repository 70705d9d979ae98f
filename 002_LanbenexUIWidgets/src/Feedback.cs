using Il2CppDummyDll;

namespace Lanbenex.UI.Widgets;

/// <summary>
/// Implicit values are Positive = 0 and Negative = 1, so reordering changes any stored value.
/// </summary>
[Token(Token = "0x2000006")]
public enum Feedback
{
    [Token(Token = "0x400001A")]
    Positive,
    [Token(Token = "0x400001B")]
    Negative
}
