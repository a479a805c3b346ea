// A plain stand-in for the Unity engine's textures, with real pixel storage for RGBA32 and
// RFloat, and for its screenshots, which the renderer's stand-in fills with the main camera's
// background colour.
using System;
using System.IO;
using System.Runtime.InteropServices;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32,
        RFloat
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp
    }

    /// <summary>
    /// Pixels are stored row by row from the bottom, four bytes each.
    /// </summary>
    public class Texture2D : Object
    {
        private readonly TextureFormat format;
        private readonly byte[] data;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            // mipChain and linear are ignored: only the base level is stored, so a texture asked
            // for with a mip chain holds no mip levels here, unlike in Unity.
            data = new byte[width * height * 4];
        }

        public int width { get; }

        public int height { get; }

        public TextureWrapMode wrapMode { get; set; }

        public void LoadRawTextureData(byte[] rawData)
        {
            if (rawData.Length != data.Length)
            {
                throw new ArgumentException("LoadRawTextureData: the data holds " + rawData.Length + " bytes, the texture " + data.Length + ".");
            }
            rawData.CopyTo(data, 0);
        }

        public Span<T> GetRawTextureData<T>() where T : struct
        {
            return MemoryMarshal.Cast<byte, T>(data.AsSpan());
        }

        public Color GetPixel(int x, int y)
        {
            // Coordinates are not checked here: out of range, they throw or land in another row,
            // unlike Unity, which clamps or repeats them by wrapMode.
            int index = (y * width + x) * 4;
            if (format == TextureFormat.RFloat)
            {
                return new Color(BitConverter.ToSingle(data, index), 0, 0);
            }
            return new Color(data[index] / 255f, data[index + 1] / 255f, data[index + 2] / 255f, data[index + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            int index = (y * width + x) * 4;
            if (format == TextureFormat.RFloat)
            {
                BitConverter.TryWriteBytes(data.AsSpan(index), color.r);
                return;
            }
            data[index] = ToByte(color.r);
            data[index + 1] = ToByte(color.g);
            data[index + 2] = ToByte(color.b);
            data[index + 3] = ToByte(color.a);
        }

        /// <summary>
        /// Nothing is uploaded: the pixels are already where they are read from.
        /// </summary>
        public void Apply()
        {
        }

        internal static byte ToByte(float value)
        {
            return (byte)MathF.Round(Math.Clamp(value, 0, 1) * 255);
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize)
        {
            int factor = Math.Max(superSize, 1);
            int width = Screen.width * factor;
            int height = Screen.height * factor;
            Color background = FrameLoop.Find<Camera>().backgroundColor;
            byte[] pixels = new byte[width * height * 3];
            for (int i = 0; i < pixels.Length; i += 3)
            {
                pixels[i] = Texture2D.ToByte(background.r);
                pixels[i + 1] = Texture2D.ToByte(background.g);
                pixels[i + 2] = Texture2D.ToByte(background.b);
            }
            using (FileStream file = File.Create(filename))
            {
                new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlue, file);
            }
        }
    }
}
