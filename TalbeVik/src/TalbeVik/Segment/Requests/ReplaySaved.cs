/*
 * Extends the base request with properties that add a capture name and an integer count of videos
 * to the shared fields.
 */
using System;
using TalbeVik.Network;

namespace TalbeVik.Segment.Requests
{
	[Serializable]
	internal class ReplaySaved : Base
	{
		private const string ReplaySavedEvent = "replaySaved";

		public ReplaySaved.Properties properties;

		[Serializable]
		public class Properties : Base.RequestProperties
		{
			public Properties()
			{
			}

			public string captureName;

			public int videosNumber;
		}
	}
}
