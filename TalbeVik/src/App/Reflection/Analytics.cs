/*
 * Holds identify and track request paths alongside one shared static Segment API client.
 */
using UnityEngine;

namespace App.Reflection
{
	internal static class Analytics
	{
		private const string IdentifyPath = "v1/identify";

		private const string TrackPath = "v1/track";

		private static readonly TalbeVik.Segment.Api.Client client;
	}
}
