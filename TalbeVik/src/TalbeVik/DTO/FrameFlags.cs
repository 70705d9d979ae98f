/*
 * Bit flags marking per-frame extras; Screenshot is the only one besides None.
 */
using System;

namespace TalbeVik.DTO
{
    [Flags]
    internal enum FrameFlags
    {
        None = 0,
        Screenshot = 1,
    }
}
