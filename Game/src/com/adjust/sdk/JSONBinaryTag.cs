namespace com.adjust.sdk
{
	/// <summary>
	/// Tags are numbered from 1, running from Array at 1 to FloatValue at 7, so the default value 0
	/// matches no member.
	/// </summary>
	public enum JSONBinaryTag
	{
		Array = 1, 
		Class, 
		Value, 
		IntValue, 
		DoubleValue, 
		BoolValue, 
		FloatValue
	}
}
