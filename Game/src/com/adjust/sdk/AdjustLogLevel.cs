namespace com.adjust.sdk
{
	/// <summary>
	/// Levels are numbered from 1, running from Verbose at 1 to Suppress at 7, so 0 names no
	/// member.
	/// </summary>
	public enum AdjustLogLevel
	{
		Verbose = 1, 
		Debug, 
		Info, 
		Warn, 
		Error, 
		Assert, 
		Suppress
	}
}
