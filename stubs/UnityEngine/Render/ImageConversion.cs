// Stand-in for UnityEngine.ImageConversion: PNG encoding (lossless 8-bit RGBA, StbImageWriteSharp) and image
// decoding (StbImageSharp) for Texture2D. PNG rows run top to bottom, Unity's from the bottom: rows are flipped.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class ImageConversion
    {
        private static byte[] FlipRows(byte[] source, int width, int height)
        {
            int stride = width * 4;
            byte[] flipped = new byte[source.Length];
            for (int row = 0; row < height; row++)
            {
                Buffer.BlockCopy(source, row * stride, flipped, (height - 1 - row) * stride, stride);
            }
            return flipped;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(FlipRows(tex.data, tex.width, tex.height), tex.width, tex.height,
                    StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }

        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            return LoadImage(tex, data, false);
        }

        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return false;
            }
            tex.Reinitialize(image.Width, image.Height, TextureFormat.ARGB32);
            tex.data = FlipRows(image.Data, image.Width, image.Height);
            return true;
        }
    }
}
