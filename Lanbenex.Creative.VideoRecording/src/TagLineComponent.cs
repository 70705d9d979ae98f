namespace Lanbenex.Creative.VideoRecording
{
	public partial class TagLineComponent
	{
		/// <summary>
		/// The fonts a tagline can use, one per font asset in TagLineSettings.
		/// </summary>
		public enum TagLineFont
		{
			Arial,
			ArialRounded,
			Calibri,
			Impact
		}
	}
}
