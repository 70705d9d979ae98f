/*
 * Declares a two-member enum whose values are Positive and Negative.
 */
namespace Lanbenex.UI.Widgets;

public enum Feedback
{
    /// <summary>
    /// Being first, Positive is 0 and so the enum's default value.
    /// </summary>
    Positive,
    Negative
}
