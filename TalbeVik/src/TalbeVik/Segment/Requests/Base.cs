/*
 * Defines serializable request payloads, each carrying an event name, a user id and a context that
 * names the library and its version. RequestProperties gathers the package, application, replay,
 * Unity and platform fields that subclasses extend.
 */
using System;
using System.Security.Policy;
using TalbeVik.Network;
using UnityEngine;

namespace TalbeVik.Segment.Requests
{
	[Serializable]
	internal class Base
	{
		private const string LibraryName = "TalbeVik";

		public string @event;

		public string userId;

		public Base.Context context;

		[Serializable]
		public class Context
		{
			public Base.Context.Library library;

			[Serializable]
			public class Library
			{
				public string name;

				public string version;
			}
		}

		[Serializable]
		public class RequestProperties
		{
			public string packageId;

			public string applicationName;

			public string replayVersion;

			public string unityVersion;

			public string platform;
		}
	}
}
