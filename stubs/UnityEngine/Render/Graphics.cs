// Stand-in for UnityEngine.Graphics: CopyTexture copies all pixels of one Texture2D into another of the
// same size.
using System;

namespace UnityEngine
{
    public static class Graphics
    {
        public static void CopyTexture(Texture src, Texture dst)
        {
            Texture2D source = src as Texture2D;
            Texture2D destination = dst as Texture2D;
            if (source == null || destination == null || source.width != destination.width || source.height != destination.height)
            {
                throw new ArgumentException("Graphics.CopyTexture needs two Texture2D of the same size");
            }
            Buffer.BlockCopy(source.data, 0, destination.data, 0, source.data.Length);
        }
    }
}
