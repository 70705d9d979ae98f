namespace com.adjust.sdk
{
	/// <summary>
	/// Adjust SDK environments; Sandbox is 0 and so the default.
	/// </summary>
	public enum AdjustEnvironment
	{
		Sandbox, 
		Production
	}
}
