/*
 * Debug view of a sector asset: reads a w by h block at (x, y) from the first heightmap and,
 * unless testOnlyHeights is set, the first biome texture, draws them into a new texture shown on
 * the SpriteRenderer, and logs the height range.
 */
using UnityEngine;
using WorldGenerator;

[RequireComponent(typeof(SpriteRenderer))]
public class TestReadSectorAsset : MonoBehaviour {
    public SectorAsset asset;
    public int x;
    public int y;
    public int w = 16;
    public int h = 16;
    public bool testOnlyHeights = false;

    void Start()
    {
        Test();
    }

    [ContextMenu("Run test")]
    void Test()
    {
        // Heights on the left (black 0 to white 1), the world colours on the right.
        Color[] heights = asset.heightmaps[0].GetPixels(x, y, w, h);
        // GetPixels needs readable textures and returns rows from bottom to top, which is why
        // pixels are indexed as j * w + i.
        Color[] colors = testOnlyHeights ? null : asset.biomesTextures[0].GetPixels(x, y, w, h);
        // Width doubles to fit the colour half; with testOnlyHeights the colour array stays null
        // and is never read.
        Texture2D texture = new Texture2D(testOnlyHeights ? w : 2 * w, h, TextureFormat.RGBA32, false);
        // Point filtering keeps each sampled pixel a sharp block when the small texture is scaled
        // up.
        texture.filterMode = FilterMode.Point;
        float min = float.MaxValue, max = float.MinValue;
        for (int j = 0; j < h; j++)
        {
            for (int i = 0; i < w; i++)
            {
                float height = SectorKeeper.ColorToHeight(heights[j * w + i]);
                min = Mathf.Min(min, height);
                max = Mathf.Max(max, height);
                // Color.Lerp clamps its factor, so heights outside 0 to 1 show as black or white,
                // and a height of 0.25 gives a dark grey of 0.25.
                texture.SetPixel(i, j, Color.Lerp(Color.black, Color.white, height));
                if (!testOnlyHeights)
                {
                    texture.SetPixel(w + i, j, colors[j * w + i]);
                }
            }
        }

        texture.Apply();
        // The pivot sits at the centre of the sprite.
        GetComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one / 2.0f);
        Debug.Log($"Read {w}x{h} at ({x}, {y}): heights {min} to {max}");
    }
}
