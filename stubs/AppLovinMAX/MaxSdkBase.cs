// Stand-in for the AppLovin MAX SDK (MaxSdkBase): the banner position and the records MAX's callbacks carry.
public class MaxSdkBase
{
    public enum BannerPosition { BottomCenter }

    public class SdkConfiguration { }

    /// <summary>The ad MAX loaded or showed: its unit, the mediated network that filled it and what it paid.</summary>
    public class AdInfo
    {
        public string AdUnitIdentifier { get; internal set; }
        public string NetworkName { get; internal set; }
        public string CreativeIdentifier { get; internal set; }
        public string Placement { get; internal set; }
        public double Revenue { get; internal set; }
        public string RevenuePrecision { get; internal set; }
    }

    public class ErrorInfo
    {
        public string Message { get; internal set; }
        public string MediatedNetworkErrorMessage { get; internal set; }
        public string MediatedNetworkName { get; internal set; }
    }

    public class Reward { }
}
