/*
 * Extends the network base class with a buffer size, an authorization header name, a write key and
 * a readonly base URL.
 */
using System.Net;
using TalbeVik.Segment.Api;

namespace TalbeVik.Segment.Api
{
	internal class Client : TalbeVik.Network.Base
	{
		private const int BufferSize = 32768;

		private const string AuthorizationHeader = "Authorization";

		private const string WriteKey = "YOUR_SEGMENT_WRITE_KEY";

		private readonly string baseUrl;
	}
}
