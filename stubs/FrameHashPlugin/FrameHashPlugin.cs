// Stand-in for the native frame plug-in (a renderer): texture conversion between native texture handles and a 64-bit hash of pixel bytes.
using System;
using UnityEngine;

public static class FrameHashPlugin
{
    private static readonly IntPtr s_Device = (IntPtr)1;

    public static IntPtr GetDevice() => s_Device;

    /// <summary>Scales the source region into the destination texture (nearest pixel), optionally flipped vertically.</summary>
    public static void ConvertTexture(IntPtr source, IntPtr destination, int format, IntPtr sourceBuffer, IntPtr destinationBuffer,
        int x, int y, int width, int height, bool flip)
    {
        var src = Texture.FromNativePtr(source) as Texture2D ?? throw new ArgumentException("Unknown source texture.", nameof(source));
        var dst = Texture.FromNativePtr(destination) as Texture2D ?? throw new ArgumentException("Unknown destination texture.", nameof(destination));
        for (int row = 0; row < dst.height; row++)
        {
            int sy = y + row * height / dst.height;
            if (flip) sy = y + height - 1 - (sy - y);
            for (int col = 0; col < dst.width; col++)
            {
                int sx = x + col * width / dst.width;
                dst.SetPixel32(row * dst.width + col, src.GetPixel32(sy * src.width + sx));
            }
        }
    }

    /// <summary>FNV-1a over the bytes.</summary>
    public static ulong ComputeHash(byte[] data)
    {
        ulong hash = 14695981039346656037UL;
        foreach (byte b in data)
        {
            hash ^= b;
            hash *= 1099511628211UL;
        }
        return hash;
    }
}
