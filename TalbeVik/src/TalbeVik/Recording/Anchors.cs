using System;

namespace TalbeVik.Recording
{
    /// <summary>
    /// The screen edges a scaled view is held to.
    /// </summary>
    [Flags]
    internal enum Anchors
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
    }
}
