/*
 * Serves chunk heights and colours from the current sector at full resolution, reading one
 * blockSize square per chunk and reducing it to the requested size with the ChunkData helpers. lod
 * does not affect which region is read; it only reaches the base provider when the keeper is
 * missing or the block leaves the sector.
 */
using UnityEngine;

using WorldGenerator;

public class SectorDataRuntime : ChunkDataProvider {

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

        // Offsets are in full-resolution pixels, with no division by lod.
        Vector2i pos = texturePos = GetGridPosition(index);

        // The block is tested against the whole sector width: with a 1024 sector and blockSize 64,
        // starts from 0 to 960 pass.
        if (CheckSampling(pos, blockSize)) {
            return base.GetPointsPositions(size, index, sizeStep, scale, lod, out texturePos);
        }

        float[,] floats = keeper.GetHeightsRect(pos.x, pos.y, blockSize, 0);
        floats.MultiplyScalar(scale);
        return ChunkData.GetSmallerData(size, floats);
    }

    public override Color[,] GetPointsColor(ChunkIndex index, int size, int lod) {
        if (keeper == null) {
            return base.GetPointsColor(index, size, lod);
        }
        Vector2i pos = GetGridPosition(index);
        if (CheckSampling(pos, blockSize)) {
            return base.GetPointsColor(index, size, lod);
        }
        // Colours are read at lod 0, a blockSize square, then reduced to size.
        return ChunkData.GetSmallerDataFlat(size, keeper.GetColors(pos.x, pos.y, blockSize, blockSize, 0));
    }

    /// <summary>
    /// X is negated, then halfSize moves the origin to the sector's middle.
    /// </summary>
    private Vector2i GetGridPosition(ChunkIndex index) {
        Vector2i ans = index.GetGridPosition(blockSize);
        ans.x *= -1;
        ans += halfSize;
        return ans;
    }

    /// <summary>
    /// True means part of the block lies outside the sector.
    /// </summary>
    private bool CheckSampling(Vector2i start, int sampleSize) {
        return (start.x + sampleSize > sectorSize || start.x < 0 || start.y + sampleSize > sectorSize || start.y < 0);
    }
}
