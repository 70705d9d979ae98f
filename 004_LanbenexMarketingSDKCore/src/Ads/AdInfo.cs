namespace Lanbenex.MarketingSDK.Core.Ads
{
	/// <summary>
	/// Setters are private, so callers outside this class cannot change any value.
	/// </summary>
	public class AdInfo
	{
		public string AdUnitID { get; private set; }

		public string NetworkName { get; private set; }

		public string Placement { get; private set; }

		public string CreativeID { get; private set; }

		public double Revenue { get; private set; }
	}
}
