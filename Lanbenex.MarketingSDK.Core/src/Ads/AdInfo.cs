namespace Lanbenex.MarketingSDK.Core.Ads
{
	/// <summary>
	/// Values are given only when the object is created (an ad platform fills them from its network's record), so no
	/// caller can change them afterwards.
	/// </summary>
	public class AdInfo
	{
		public string AdUnitID { get; init; }

		public string NetworkName { get; init; }

		public string Placement { get; init; }

		public string CreativeID { get; init; }

		public double Revenue { get; init; }
	}
}
