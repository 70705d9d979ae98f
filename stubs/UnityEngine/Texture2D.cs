// Stand-in for Unity's Texture and Texture2D: pixels kept in memory in the texture's format; a native pointer is a handle the plug-in stand-ins resolve.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public partial class Texture : Object
    {
        private static readonly Dictionary<IntPtr, WeakReference<Texture>> s_Native = new Dictionary<IntPtr, WeakReference<Texture>>();

        public int width { get; protected set; }
        public int height { get; protected set; }

        public IntPtr GetNativeTexturePtr()
        {
            // The handle is the instance ID, registered weakly so FromNativePtr can map it back,
            // and not a graphics API pointer as in Unity.
            var pointer = (IntPtr)GetInstanceID();
            lock (s_Native) s_Native[pointer] = new WeakReference<Texture>(this);
            return pointer;
        }

        internal static Texture FromNativePtr(IntPtr pointer)
        {
            lock (s_Native) return s_Native.TryGetValue(pointer, out var weak) && weak.TryGetTarget(out Texture texture) ? texture : null;
        }
    }

    public partial class Texture2D : Texture
    {
        internal byte[] m_Data;

        public TextureFormat format { get; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            // Only the base level is allocated, so mipChain is ignored, while Unity also allocates
            // mip levels when it is true.
            m_Data = new byte[width * height * BytesPerPixel];
        }

        private int BytesPerPixel => format switch { TextureFormat.Alpha8 => 1, TextureFormat.RGB24 => 3, _ => 4 };

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != width * height) throw new ArgumentException("SetPixels: the color array length does not match the texture size.");
            for (int i = 0; i < colors.Length; i++) SetPixel32(i, colors[i]);
        }

        public Color[] GetPixels()
        {
            var colors = new Color[width * height];
            for (int i = 0; i < colors.Length; i++) colors[i] = GetPixel32(i);
            return colors;
        }

        internal void SetPixel32(int index, Color32 c)
        {
            int o = index * BytesPerPixel;
            switch (format)
            {
                case TextureFormat.Alpha8: m_Data[o] = c.a; break;
                case TextureFormat.RGB24: m_Data[o] = c.r; m_Data[o + 1] = c.g; m_Data[o + 2] = c.b; break;
                case TextureFormat.ARGB32: m_Data[o] = c.a; m_Data[o + 1] = c.r; m_Data[o + 2] = c.g; m_Data[o + 3] = c.b; break;
                default: m_Data[o] = c.r; m_Data[o + 1] = c.g; m_Data[o + 2] = c.b; m_Data[o + 3] = c.a; break;
            }
        }

        internal Color32 GetPixel32(int index)
        {
            int o = index * BytesPerPixel;
            return format switch
            {
                TextureFormat.Alpha8 => new Color32(0, 0, 0, m_Data[o]),
                TextureFormat.RGB24 => new Color32(m_Data[o], m_Data[o + 1], m_Data[o + 2], 255),
                TextureFormat.ARGB32 => new Color32(m_Data[o + 1], m_Data[o + 2], m_Data[o + 3], m_Data[o]),
                _ => new Color32(m_Data[o], m_Data[o + 1], m_Data[o + 2], m_Data[o + 3]),
            };
        }

        /// <summary>Copies raw bytes in the texture's format; fewer bytes than the texture holds is an error, as in Unity.</summary>
        public void SetPixelData<T>(T[] data, int mipLevel, int sourceDataStartIndex = 0) where T : struct
        {
            // The mipLevel argument is ignored, so data always goes into the base level, while
            // Unity writes the given mip level.
            ReadOnlySpan<byte> bytes = MemoryMarshal.AsBytes(data.AsSpan(sourceDataStartIndex));
            if (bytes.Length < m_Data.Length) throw new ArgumentException("SetPixelData: not enough data provided for the texture size.");
            bytes.Slice(0, m_Data.Length).CopyTo(m_Data);
        }

        public byte[] GetRawTextureData() => (byte[])m_Data.Clone();

        /// <summary>
        /// These do nothing; pixels live only in m_Data, so reads see writes at once, while Unity
        /// uploads to the GPU here.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
    }

    public static partial class ScreenCapture
    {
        /// <summary>No geometry is drawn, so the screen holds what the main camera clears it to: its background colour, or black.</summary>
        public static Texture2D CaptureScreenshotAsTexture()
        {
            var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
            Camera camera = Camera.main;
            Color32 clear = camera != null && camera.clearFlags == CameraClearFlags.SolidColor ? (Color32)camera.backgroundColor : new Color32(0, 0, 0, 255);
            for (int i = 0; i < texture.width * texture.height; i++) texture.SetPixel32(i, clear);
            return texture;
        }
    }
}
