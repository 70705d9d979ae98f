/*
 * Declares an internal contract with four double-valued size queries, a conversion from a
 * deviceSize value, and a no-argument Prepare step.
 */
using System;

namespace AudienceNetwork.Utility
{
    interface IAdUtilityBridge
    {
        double DeviceWidth();
        double DeviceHeight();
        double Width();
        double Height();
        double Convert(double deviceSize);
        void Prepare();
    }
}
