using System;

namespace Lanbenex.MarketingSDK.Core
{
	/// <summary>
	/// Marks a static class whose static fields are remote config values, each field's initialiser being its local default.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RemoteConfigDefinitionClassAttribute : Attribute
	{
	}
}
