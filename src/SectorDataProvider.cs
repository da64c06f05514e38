/*
 * Serves chunk heights and colours from the current map sector in SectorKeeper, at the requested
 * level of detail. Init needs a SectorDataInitialization. Without one the keeper stays null and
 * every request goes to the base provider. Each chunk index is turned into a pixel offset scaled
 * down by 2^lod, and a chunk whose square falls partly outside the sector also uses the base
 * provider.
 */
using UnityEngine;
using WorldGenerator;

public class SectorDataInitialization : InitializationProviderData {
    public int blockSize;
    public SectorKeeper sectorKeeper;
    public SectorDataInitialization(int blockSize, SectorKeeper keeper) {
        this.blockSize = blockSize;
        this.sectorKeeper = keeper;
    }
}

public class SectorDataProvider : ChunkDataProvider {

    private SectorKeeper keeper;
    private int blockSize;
    private int sectorSize;
    private int halfSize;

    public override void Init(InitializationProviderData data) {
        SectorDataInitialization initData = data as SectorDataInitialization;
        if (initData == null) {
            return;
        }
        keeper = initData.sectorKeeper;
        blockSize = initData.blockSize;
        sectorSize = keeper.GetCurrentSector().width;
        halfSize = sectorSize / 2;
    }

    public override float[,] GetPointsPositions(int size, ChunkIndex index, float sizeStep, float scale, int lod, out Vector2i texturePos) {
        if (keeper == null) {
            return base.GetPointsPositions(size, index, sizeStep, scale, lod, out texturePos);
        }

        // On the fallback path the base call assigns texturePos again.
        Vector2i pos = texturePos = GetGridPosition(index, lod);

        // The sector shrinks with lod: a 1024-pixel sector at lod 2 is checked as 256.
        if (CheckSampling(pos, size, sectorSize / (int)Mathf.Pow(2, lod))) {
            return base.GetPointsPositions(size, index, sizeStep, scale, lod, out texturePos);
        }
        float[,] floats = keeper.GetHeightsRect(pos.x, pos.y, size, lod);
        return floats.MultiplyScalar(scale);
    }

    public override Color[,] GetPointsColor(ChunkIndex index, int size, int lod) {
        if (keeper == null) {
            return base.GetPointsColor(index, size, lod);
        }
        Vector2i pos = GetGridPosition(index, lod);
        if (CheckSampling(pos, size, sectorSize / (int)Mathf.Pow(2, lod))) {
            return base.GetPointsColor(index, size, lod);
        }

        // The keeper returns a flat array, which To2D reshapes to match the height layout.
        return To2D(keeper.GetColors(pos.x, pos.y, size, size, lod), size);
    }

    /// <summary>
    /// Reads the flat array row by row, with j as the row and i as the column, and flips the first
    /// axis. With size 4, original[1] (i = 1, j = 0) lands in result[2, 0].
    /// </summary>
    private Color[,] To2D(Color[] original, int size) {
        Color[,] result = new Color[size, size];
        for (int i = 0; i < size; i++) {
            for (int j = 0; j < size; j++) {
                result[size - i - 1, j] = original[j * size + i];
            }
        }
        return result;
    }

    /// <summary>
    /// Uses the world config's dataSize and sizeOfTexture instead of this provider's state, and has
    /// no lod.
    /// </summary>
    public static Vector2i GetGridPosition(ChunkIndex index) {
        Vector2i ans = index.GetGridPosition(WorldSupervisor.instance.worldConfig.dataSize);
        ans.x *= -1;
        ans += WorldSupervisor.instance.worldConfig.sizeOfTexture / 2;
        return ans;
    }

    /// <summary>
    /// With blockSize 64, a 1024 sector and lod 1, the grid step is 32 and the offset is 256. X is
    /// negated before offsetting, so texture X runs opposite to the index.
    /// </summary>
    public Vector2i GetGridPosition(ChunkIndex index, int lod) {
        int divider = (int)Mathf.Pow(2, lod);
        Vector2i ans = index.GetGridPosition(blockSize / divider);
        ans.x *= -1;
        ans += halfSize / divider;
        return ans;
    }

    /// <summary>
    /// True means the square leaves the texture and the caller should fall back.
    /// </summary>
    private bool CheckSampling(Vector2i start, int sampleSize, int textureSize) {
        return (start.x + sampleSize > textureSize || start.x < 0 || start.y + sampleSize > textureSize || start.y < 0);
    }
}
