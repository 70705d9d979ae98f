/*
 * Keeps a single string constant, the variable name REPLAY_FFMPEG_PATH.
 */
using UnityEngine;

namespace App.Reflection
{
	internal static class FfmpegLocator
	{
		private const string FfmpegPathVariable = "REPLAY_FFMPEG_PATH";
	}
}
