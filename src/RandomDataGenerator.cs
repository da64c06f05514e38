/*
 * Builds chunk heights from layered Perlin noise over world coordinates, with colours left to the
 * base provider.
 */
using UnityEngine;
using WorldGenerator;
public class RandomDataGenerator : ChunkDataProvider {

    public override void Init(InitializationProviderData data) {
        base.Init(data);
    }

    public override float[,] GetPointsPositions(int size, ChunkIndex index, float sizeStep, float scale, int lod, out Vector2i texturePos) {
        // No texture is sampled, so the position returned is always zero.
        texturePos = new Vector2i();
        float[,] pointsPos = new float[size, size];
        for (int j = 0; j < size; j++) {
            for (int i = 0; i < size; i++) {
                // Chunks step by size - 1, so neighbours share their edge samples. With size 33
                // and index.x 1, i = 0 gives 16 * sizeStep, the same value as i = 32 in chunk 0.
                float perlinX = (i + index.x * size - size / 2 - index.x) * sizeStep, perlinY = (j + index.z * size - size / 2 - index.z) * sizeStep;
                float perlin1 = Mathf.PerlinNoise(perlinX / 2 + 100000, perlinY / 2 + 100000);
                float perlin2 = Mathf.PerlinNoise(perlinX * 2 + 100000, perlinY * 2 + 100000);

                float perlin3 = Mathf.PerlinNoise(perlinX * 1 + 100000, perlinY * 1 + 100000);
                // Where the mid layer passes 0.75, a finer layer tripled replaces it, adding
                // sharper peaks.
                if (perlin3 > 0.75f)
                    perlin3 = Mathf.PerlinNoise(perlinX * 3 + 100000, perlinY * 3 + 100000) * 3;

                float perlinAdd1 = Mathf.PerlinNoise(perlinX / 100 + 100000, perlinY / 100 + 100000) * 1000;
                float perlinNormalize1 = Mathf.PerlinNoise(perlinX / 50 + 100000, perlinY / 50 + 100000);

                // A broad layer of 0.6 subtracts 1500, and 0.4 subtracts 600. The multiplier jumps
                // at 0.5, which steps the terrain down there.
                perlinNormalize1 *= perlinNormalize1 > 0.5f ? 2500 : 1500;

                // scale affects only the three detail layers; the broad layers add and subtract in
                // world units.
                pointsPos[i, j] = ((perlin1 + perlin2 + perlin3) * scale) + perlinAdd1 - perlinNormalize1;
            }
        }
        return pointsPos;
    }

    public override Color[,] GetPointsColor(ChunkIndex index, int size, int lod) {
        return base.GetPointsColor(index, size, lod);
    }
}
