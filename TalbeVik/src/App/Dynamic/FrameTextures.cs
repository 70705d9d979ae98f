using System;
using System.Collections.Generic;
using App.Reflection;
using Unity.Collections;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace App.Dynamic
{
	internal partial class FrameTextures : IPayloadStore
	{
		private Texture2D screenTexture;

		private Texture2D scaledTexture;

		private Texture2D rgbTexture;

		private byte[] rgbBuffer;

		private static IntPtr GetDevice() => FrameHashPlugin.GetDevice();

		private static void ConvertTexture(IntPtr source, IntPtr destination, int format, IntPtr sourceBuffer, IntPtr destinationBuffer, int x, int y, int width, int height, bool flip) => FrameHashPlugin.ConvertTexture(source, destination, format, sourceBuffer, destinationBuffer, x, y, width, height, flip);

		private static ulong ComputeHash(byte[] data) => FrameHashPlugin.ComputeHash(data);

		/// <summary>
		/// Captures the screen, reduces it to 480x270 and stores a hash of the pixels in the
		/// header. The return value is always null.
		/// </summary>
		public Tuple<byte[], int> ReadPayload()
		{
			this.screenTexture = MonoScreenCapture.TakeScreenshot();
			// The reduced texture is reused across calls and rebuilt only when missing or not
			// 480x270.
			if (this.scaledTexture == null || this.scaledTexture.width != 480 || this.scaledTexture.height != 270)
			{
				this.scaledTexture = new Texture2D(480, 270, TextureFormat.RGBA32, false);
			}
			// Native texture pointers are handed to the native conversion call at their full width.
			ConvertTexture(this.screenTexture.GetNativeTexturePtr(), this.scaledTexture.GetNativeTexturePtr(), 3, IntPtr.Zero, IntPtr.Zero, 0, 0, this.screenTexture.width, this.screenTexture.height, true);
			byte[] rawTextureData = this.scaledTexture.GetRawTextureData();
			// The RGB texture and its byte buffer are created together. A missing buffer alone
			// also forces both to be rebuilt.
			if (this.rgbTexture == null || this.rgbTexture.width != 480 || this.rgbTexture.height != 270 || this.rgbBuffer == null)
			{
				this.rgbTexture = new Texture2D(480, 270, TextureFormat.RGB24, false);
				this.rgbBuffer = new byte[388800];
			}
			this.rgbTexture.SetPixelData<byte>(rawTextureData, 0, 0);
			this.rgbTexture.Apply();
			// Each 4-byte RGBA pixel is written as 3 bytes in reversed order, dropping alpha:
			// source bytes 2, 1, 0 go to offsets 0, 1, 2. 388800 is 129600 (480x270) times 3.
			for (int j = 0; j < 129600; j++)
			{
				this.rgbBuffer[j * 3] = rawTextureData[j * 4 + 2];
				this.rgbBuffer[j * 3 + 1] = rawTextureData[j * 4 + 1];
				this.rgbBuffer[j * 3 + 2] = rawTextureData[j * 4];
			}
			// The "3:" prefix comes before the hash printed in upper-case hex.
			this.State.HeaderData.PerfectHash = "3:" + ComputeHash(this.rgbBuffer).ToString("X");
			return null;
		}

		public void Configure(string setting, bool enabled)
		{
		}
	}

	internal partial class ThumbnailTextures : IPayloadStore
	{
		private Texture2D tickTexture;

		private Texture2D seedTexture;

		public Tuple<byte[], int> ReadPayload()
		{
			// The seed texture is only created alongside the tick texture, so both rely on this
			// one check.
			if (this.tickTexture == null || this.tickTexture.width != 1 || this.tickTexture.height != 1)
			{
				this.tickTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
				this.seedTexture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
			}
			// The seed falls in 0..9999, since the upper bound of the int Range is exclusive.
			this.State.HeaderData.RandomSeed = UnityEngine.Random.Range(0, 10000);
			this.State.HeaderData.FrameRate = Vars.FrameRate;
			this.tickTexture.SetPixelData<int>(new int[]
			{
				Environment.TickCount
			}, 0, 0);
			this.tickTexture.Apply();
			this.seedTexture.SetPixelData<int>(new int[]
			{
				this.State.HeaderData.RandomSeed
			}, 0, 0);
			this.seedTexture.Apply(false);
			// The key depends on both the timestamp and the seed, so the timestamp must already be
			// set when this runs.
			DataTransforms.XorWithKey((int)this.State.HeaderData.Timestamp + this.State.HeaderData.RandomSeed, this.seedTexture);
			return null;
		}

		public void Configure(string setting, bool enabled)
		{
		}
	}

	internal class BufferPool : INativeFloatSource, IDisposable
	{
		protected ushort BufferIndex;

		private readonly List<NativeArray<float>> buffers = new List<NativeArray<float>>();

		/// <summary>
		/// Hands out buffers counted from the end of the list. Index 0 is the last buffer added.
		/// </summary>
		public NativeArray<float> GetValues()
		{
			NativeArray<float> nativeArray;
			if (this.buffers.Count == 0)
			{
				// No buffer to hand out: an array that is not created.
				nativeArray = default(NativeArray<float>);
			}
			else
			{
				// The index is clamped to the last valid buffer.
				nativeArray = this.GetBuffer(Mathf.Min(this.BufferIndex, this.buffers.Count - 1));
			}
			// Once 120 or more buffers exist, the counter jumps straight to 120. Otherwise it
			// advances and wraps through the Constants.BUFFER mask.
			if (this.buffers.Count >= 120 && this.BufferIndex < 120)
			{
				this.BufferIndex = 120;
			}
			else
			{
				this.BufferIndex = (ushort)(this.BufferIndex + 1 & Constants.BUFFER);
			}
			return nativeArray;
		}

		private NativeArray<float> GetBuffer(int index)
		{
			return this.buffers[this.buffers.Count - 1 - index];
		}

		public void Dispose()
		{
			foreach (NativeArray<float> nativeArray in this.buffers)
			{
				nativeArray.Dispose();
			}
		}
	}
}
