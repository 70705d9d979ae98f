/*
 * Extends the base request with a properties object whose class adds a capture name to the shared
 * request properties.
 */
using System;
using TalbeVik.Network;

namespace TalbeVik.Segment.Requests
{
	[Serializable]
	internal class CaptureSaved : Base
	{
		private const string CaptureSavedEvent = "captureSaved";

		public CaptureSaved.Properties properties;

		[Serializable]
		public class Properties : Base.RequestProperties
		{
			public Properties()
			{
			}

			public string captureName;
		}
	}
}
