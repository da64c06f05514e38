// Stand-in for UnityEngine.Texture2D: pixel data kept on the CPU as 8-bit RGBA, row 0 at the bottom as in
// Unity. Colours written are quantized to bytes, so reading back gives what a PNG round trip gives.
// Coordinates outside the texture clamp or repeat by wrapMode, as Unity documents for GetPixel/SetPixel.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // RGBA bytes, 4 per pixel, row-major from the bottom-left pixel.
        internal byte[] data;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Reinitialize(width, height, textureFormat);
        }

        public TextureFormat format { get; private set; }

        internal void Reinitialize(int newWidth, int newHeight, TextureFormat newFormat)
        {
            width = newWidth;
            height = newHeight;
            format = newFormat;
            data = new byte[newWidth * newHeight * 4];
        }

        private static byte ToByte(float channel)
        {
            return (byte)Mathf.Round(Mathf.Clamp01(channel) * 255f);
        }

        private static int Wrap(int coordinate, int size, TextureWrapMode mode)
        {
            if (mode == TextureWrapMode.Clamp)
            {
                return coordinate < 0 ? 0 : (coordinate >= size ? size - 1 : coordinate);
            }
            int wrapped = coordinate % size;
            return wrapped < 0 ? wrapped + size : wrapped;
        }

        private int Index(int x, int y)
        {
            return (Wrap(y, height, wrapMode) * width + Wrap(x, width, wrapMode)) * 4;
        }

        private Color Read(int index)
        {
            return new Color(data[index] / 255f, data[index + 1] / 255f, data[index + 2] / 255f, data[index + 3] / 255f);
        }

        private void Write(int index, Color color)
        {
            data[index] = ToByte(color.r);
            data[index + 1] = ToByte(color.g);
            data[index + 2] = ToByte(color.b);
            data[index + 3] = ToByte(color.a);
        }

        private void CheckBlock(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > width || y + blockHeight > height)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
        }

        public Color GetPixel(int x, int y)
        {
            return Read(Index(x, y));
        }

        public void SetPixel(int x, int y, Color color)
        {
            Write(Index(x, y), color);
        }

        public Color[] GetPixels()
        {
            return GetPixels(0, 0, width, height);
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            Color[] colors = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    colors[j * blockWidth + i] = Read(((y + j) * width + x + i) * 4);
                }
            }
            return colors;
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, width, height, colors);
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            CheckBlock(x, y, blockWidth, blockHeight);
            if (colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    Write(((y + j) * width + x + i) * 4, colors[j * blockWidth + i]);
                }
            }
        }

        // The pixel data is the only copy (there is no GPU), so there is nothing to upload.
        public void Apply()
        {
        }
    }
}
