/*
 * Extends the base request with traits that add an email address to the shared request properties.
 */
using System;
using TalbeVik.Network;

namespace TalbeVik.Segment.Requests
{
	[Serializable]
	internal class Identify : Base
	{
		private const string IdentifyEvent = "identify";

		public Identify.Traits traits;

		[Serializable]
		public class Traits : Base.RequestProperties
		{
			public Traits()
			{
			}

			public string email;
		}
	}
}
