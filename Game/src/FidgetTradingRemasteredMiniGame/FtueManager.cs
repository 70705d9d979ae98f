using System;

namespace FidgetTradingRemasteredMiniGame
{
    /// <summary>
    /// Whether the first-time tutorial is running.
    /// </summary>
    [Serializable]
    public class FtueManager
    {
        public bool IsInFtue;
    }
}
