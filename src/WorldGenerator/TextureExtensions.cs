using System.Collections.Generic;
using UnityEngine;

namespace WorldGenerator
{
    /// <summary>
    /// Drawing on textures and colour arrays: pixel lines and 4-connected flood fills. Pixels outside
    /// the texture are skipped.
    /// </summary>
    public static class TextureExtensions
    {
        /// <summary>
        /// A one pixel line from one point to the other (Bresenham).
        /// </summary>
        public static void DrawLine(this Texture2D texture, Vector2i from, Vector2i to, Color color)
        {
            DrawLine(texture, from, to, color, 0);
        }

        /// <summary>
        /// A line thickness pixels wider than the one pixel line: every point of it is a square of
        /// thickness + 1 pixels.
        /// </summary>
        public static void DrawLine(this Texture2D texture, Vector2i from, Vector2i to, Color color, int thickness)
        {
            int low = -thickness / 2;
            int high = thickness - thickness / 2;

            int x = from.x;
            int y = from.y;
            int dx = Mathf.Abs(to.x - from.x);
            int dy = -Mathf.Abs(to.y - from.y);
            int stepX = from.x < to.x ? 1 : -1;
            int stepY = from.y < to.y ? 1 : -1;
            int error = dx + dy;

            while (true)
            {
                for (int i = low; i <= high; i++)
                {
                    for (int j = low; j <= high; j++)
                    {
                        SetPixelInside(texture, x + i, y + j, color);
                    }
                }

                if (x == to.x && y == to.y)
                {
                    break;
                }

                int doubled = 2 * error;
                if (doubled >= dy)
                {
                    error += dy;
                    x += stepX;
                }

                if (doubled <= dx)
                {
                    error += dx;
                    y += stepY;
                }
            }
        }

        private static void SetPixelInside(Texture2D texture, int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < texture.width && y < texture.height)
            {
                texture.SetPixel(x, y, color);
            }
        }

        /// <summary>
        /// Fills with the colour the 4-connected area of the texture that has the colour of (x, y),
        /// e.g. a polygon closed by lines drawn before.
        /// </summary>
        public static void FloodFillArea(this Texture2D texture, int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= texture.width || y >= texture.height)
            {
                return;
            }

            Color start = texture.GetPixel(x, y);
            texture.SetPixel(x, y, color);
            // the texture keeps the colour in bytes: when that is the area's colour, nothing changes
            if (texture.GetPixel(x, y).Equals(start))
            {
                return;
            }

            // every pixel is coloured when pushed, so it no longer matches and is pushed once
            Stack<Vector2i> stack = new Stack<Vector2i>();
            stack.Push(new Vector2i(x, y));
            while (stack.Count > 0)
            {
                Vector2i pixel = stack.Pop();
                FillIfSame(texture, start, color, stack, pixel.x - 1, pixel.y);
                FillIfSame(texture, start, color, stack, pixel.x + 1, pixel.y);
                FillIfSame(texture, start, color, stack, pixel.x, pixel.y - 1);
                FillIfSame(texture, start, color, stack, pixel.x, pixel.y + 1);
            }
        }

        private static void FillIfSame(Texture2D texture, Color start, Color color, Stack<Vector2i> stack, int x, int y)
        {
            if (x >= 0 && y >= 0 && x < texture.width && y < texture.height && texture.GetPixel(x, y).Equals(start))
            {
                texture.SetPixel(x, y, color);
                stack.Push(new Vector2i(x, y));
            }
        }

        /// <summary>
        /// Fills with the colour, in place, the 4-connected area of equal colour that holds (x, y).
        /// The pixels are row by row from the bottom, as GetPixels gives them.
        /// </summary>
        public static void FloodFillColors(Color[] pixels, int width, int height, int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height)
            {
                return;
            }

            Color start = pixels[y * width + x];
            if (start.Equals(color))
            {
                return;
            }

            // every pixel is coloured when pushed, so it no longer matches and is pushed once
            Stack<int> stack = new Stack<int>();
            pixels[y * width + x] = color;
            stack.Push(y * width + x);
            while (stack.Count > 0)
            {
                int index = stack.Pop();
                int px = index % width;
                int py = index / width;
                if (px > 0)
                {
                    FillIfSame(pixels, start, color, stack, index - 1);
                }

                if (px < width - 1)
                {
                    FillIfSame(pixels, start, color, stack, index + 1);
                }

                if (py > 0)
                {
                    FillIfSame(pixels, start, color, stack, index - width);
                }

                if (py < height - 1)
                {
                    FillIfSame(pixels, start, color, stack, index + width);
                }
            }
        }

        private static void FillIfSame(Color[] pixels, Color start, Color color, Stack<int> stack, int index)
        {
            if (pixels[index].Equals(start))
            {
                pixels[index] = color;
                stack.Push(index);
            }
        }
    }
}
