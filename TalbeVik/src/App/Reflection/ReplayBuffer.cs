/*
 * Holds readonly base index, flags, version and size, plus mutable capacity and position, beside a
 * position-limit constant.
 */
using UnityEngine;

namespace App.Reflection
{
	internal class ReplayBuffer
	{
		private const int PositionLimit = 2147418112;

		private readonly int baseIndex;

		private readonly byte flags;

		private readonly ushort version;

		private readonly int size;

		private int capacity;

		private int position;
	}
}
