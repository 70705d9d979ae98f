using System;

namespace Lanbenex.MarketingSDK.Core
{
    public partial class MarketingSDK
    {
        /// <summary>
        /// The first launch ever is the first session: it clears the flag and fixes the first-session times for later
        /// launches.
        /// </summary>
        private void UpdateIsFirstSessionLogic()
        {
            IsFirstSession = FirstSessionFlagData;
            if (IsFirstSession)
            {
                FirstSessionFlagData = false;
                FirstSessionTime = GetUtcNowAsLong();
                FirstSessionDateTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// The manager of that type, or null when CreateManager skipped it.
        /// </summary>
        private T Get<T>() where T : ManagerBase
        {
            return (T)_allManagers.Find(manager => manager is T);
        }
    }
}
