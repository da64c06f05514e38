/*
 * Identifies a chunk by integer x, y, z coordinates and converts between that index, world
 * positions and sample-grid positions for a chunk of a given size. World-space helpers treat a
 * chunk as centred on index times size. Grid helpers step by size minus one because neighbouring
 * chunks share their edge samples. Neighbour, ring, square and spiral queries build new indexes
 * through AddCreate, so none of them changes an existing instance. Value equality and the hash let
 * indexes serve as dictionary keys. The two ChunkIndexFromGlobalGrid overloads without size
 * arguments read their sizes from WorldSupervisor.instance, which must already be set.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using WorldGenerator;

[System.Serializable]
public class ChunkIndex : IVector3Index
{
    public int x;
    public int y;
    public int z;

    /// <summary>
    /// Both caches are left out of serialization and rebuilt on first access. They are computed
    /// from x, y, z as they are at that moment and are not recomputed afterwards.
    /// </summary>
    [System.NonSerialized]
    private List<ChunkIndex> _neighbours = null;
    [System.NonSerialized]
    private List<ChunkIndex> _neighboursGrid = null;
    /// <summary>
    /// One neighbour per Direction value, built once and then returned by reference, so a caller
    /// that edits the list edits the cache.
    /// </summary>
    public List<ChunkIndex> neighbours
    {
        get
        {
            if (_neighbours == null)
            {
                _neighbours = GetNeighbours();
            }

            return _neighbours;
        }
    }

    public List<ChunkIndex> neighboursGrid
    {
        get
        {
            if (_neighboursGrid == null)
            {
                _neighboursGrid = GetNeighboursGrid();
            }

            return _neighboursGrid;
        }
    }

    public ChunkIndex(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Y is always 0, and each axis rounds to the nearest chunk centre: with size 100, x = 130
    /// gives 1 and x = -60 gives -1.
    /// </summary>
    public static ChunkIndex GetFromPosition(Vector3 position, int size)
    {
        return new ChunkIndex(Mathf.RoundToInt(position.x / size), 0, Mathf.RoundToInt(position.z / size));
    }

    /// <summary>
    /// Neighbouring chunks share one row of samples, so each index advances by size - 1: with size
    /// 65, x = 2 starts at grid column 128.
    /// </summary>
    public Vector2i GetGridPosition(int size)
    {
        return new Vector2i(x * (size - 1), z * (size - 1));
    }

    /// <summary>
    /// The X axis is mirrored as well as offset: with size 65, x = 1 and px = 10 give -(64 + 10) +
    /// 512 = 438. GetGlobalY and GetGlobalZ add the same offset without the sign flip.
    /// </summary>
    public int GetGlobalX(int size, int px)
    {
        return -(x * (size - 1) + px) + 512;
    }

    public int GetGlobalY(int size, int py)
    {
        return (y * (size - 1) + py) + 512;
    }

    public int GetGlobalZ(int size, int pz)
    {
        return (z * (size - 1) + pz) + 512;
    }

    public Vector3 GetWorldPosition(int size)
    {
        return new Vector3(size * x, size * y, size * z);
    }

    /// <summary>
    /// Inverts the global-grid mapping after removing halfSize. X is mirrored and becomes the
    /// ceiling of -gridX / dataSize, while Z becomes the floor of gridZ / dataSize. The remainder
    /// checks correct C# integer division, which truncates toward zero. With dataSize 64: gridX =
    /// -10 gives 1, gridX = 70 gives -1, gridZ = -10 gives -1 and gridZ = 64 gives 1.
    /// </summary>
    public static ChunkIndex ChunkIndexFromGlobalGrid(WorldGenerator.Vector2i gridPos, int halfSize, int dataSize)
    {
        int xIndex = 0;
        int gridX = gridPos.x - halfSize;
        xIndex = -gridX / dataSize;
        if ((gridX % dataSize != 0) && gridX < 0)
        {
            xIndex++;
        }

        int zIndex = 0;
        int gridZ = gridPos.y - halfSize;
        zIndex = gridZ / dataSize;
        if ((gridZ % dataSize != 0) && gridZ < 0)
        {
            zIndex--;
        }

        return new ChunkIndex(xIndex, 0, zIndex);
    }

    public static ChunkIndex ChunkIndexFromGlobalGrid(WorldGenerator.Vector2i gridPos)
    {
        // Uses half the configured texture size as the centre offset and dataSize - 1 as the chunk
        // step, matching the shared-edge spacing of GetGridPosition.
        int halfSize = WorldSupervisor.instance.worldConfig.sizeOfTexture/2;
        int dataSize = WorldSupervisor.instance.worldConfig.dataSize-1;

        return ChunkIndexFromGlobalGrid(gridPos, halfSize, dataSize);
    }

    public static ChunkIndex ChunkIndexFromGlobalGrid(Vector2 gridPos)
    {
        int halfSize = WorldSupervisor.instance.worldConfig.sizeOfTexture / 2;
        int dataSize = WorldSupervisor.instance.worldConfig.dataSize - 1;

        // The float position is turned into integer grid coordinates through Vector2i.FloorVec2
        // before the conversion.
        return ChunkIndexFromGlobalGrid(WorldGenerator.Vector2i.FloorVec2(gridPos), halfSize, dataSize);
    }

    public Vector2i RealPositionToGridRound(Vector3 position, int size, int gridSize)
    {
        return Vector2i.RoundVec2(RealPositionToGrid(position, size, gridSize));
    }

    /// <summary>
    /// Returns fractional cell coordinates measured from this chunk's bottom-left corner and
    /// ignores height. With size 100, gridSize 50 and index (0,0,0), cellSize is 2. Position (10,
    /// 0, -20) minus the corner (-50, 0, -50) is (60, 0, 30), giving (30, 15).
    /// </summary>
    public Vector2 RealPositionToGrid(Vector3 position, int size, int gridSize)
    {
        float cellSize = (float)size / (float)gridSize;
        Vector3 vectorOnChunk = position - GetBottomLeftPosition(size);
        return new Vector2(vectorOnChunk.x / cellSize, vectorOnChunk.z / cellSize);
    }

    /// <summary>
    /// Inverse of RealPositionToGrid. yPos is added to the corner height size * y as it is, without
    /// scaling.
    /// </summary>
    public Vector3 GridPositionToRealPosition(Vector2 gridPos, int size, int gridSize, float yPos = 0)
    {
        float cellSize = (float)size / (float)gridSize;
        Vector3 vectorOnChunk = new Vector3(gridPos.x * cellSize, yPos, gridPos.y * cellSize);
        return vectorOnChunk + GetBottomLeftPosition(size);
    }

    public Vector3 GetBottomLeftPosition(int size)
    {
        // The chunk centre is index times size, so the corner lies half a chunk back on x and z; y
        // gets no such offset.
        return new Vector3(size * x - size * 0.5f, size * y, size * z - size * 0.5f);
    }

    /// <summary>
    /// Returns a new index and leaves this one unchanged.
    /// </summary>
    public ChunkIndex AddCreate(int x = 0, int y = 0, int z = 0)
    {
        return new ChunkIndex(this.x + x, this.y + y, this.z + z);
    }

    public override string ToString()
    {
        return string.Format("{0}_{1}_{2}", x, y, z);
    }

    public override bool Equals(object obj)
    {
        // Requires the exact same runtime type, so an instance of a derived type never equals a
        // plain ChunkIndex.
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        ChunkIndex cobj = (ChunkIndex)obj;

        return (x == cobj.x) && (y == cobj.y) && (z == cobj.z);
    }

    public override int GetHashCode()
    {
        // Folds the coordinates with multiplier 31: (1, 0, 2) gives ((32 * 31 + 0) * 31) + 2 =
        // 30754.
        return ((((31 + x) * 31) + y) * 31) + z;
    }

    public Direction GetChunkDir(ChunkIndex index)
    {
        // Right means this index has the larger x. X is compared before z, so a diagonal offset
        // reports Right or Left. Equal x and z fall through to Left.
        int xDelta = x - index.x;
        int zDelta = z - index.z;

        if (xDelta > 0)
        {
            return Direction.Right;
        }
        else if (xDelta < 0)
        {
            return Direction.Left;
        }
        else if (zDelta > 0)
        {
            return Direction.Top;
        }
        else if (zDelta < 0)
        {
            return Direction.Bottom;
        }
        else
        {
            return Direction.Left;
        }
    }

    /// <summary>
    /// Walks outward from this index, turning through +z, +x, -z, -x, using each leg length twice
    /// before it grows by one. It stops after the second leg of length size, so the list holds 1 +
    /// size * (size + 1) entries for size of at least 1. Size 1 gives (0,0,0), (0,0,1), (1,0,1),
    /// and a size of 0 or less behaves like 1.
    /// </summary>
    public List<ChunkIndex> GetSpiral(int size)
    {
        int length = 1;
        int direction = 0;
        List<ChunkIndex> indexes = new List<ChunkIndex>();
        indexes.Add(this);

        int step = 0;
        while (true)
        {
            for (int i = 0; i < length; i++)
            {
                if (direction == 0)
                {
                    indexes.Add(indexes[indexes.Count - 1].AddCreate(0, 0, 1));
                }
                else if (direction == 1)
                {
                    indexes.Add(indexes[indexes.Count - 1].AddCreate(1, 0, 0));
                }
                else if (direction == 2)
                {
                    indexes.Add(indexes[indexes.Count - 1].AddCreate(0, 0, -1));
                }
                else
                {
                    indexes.Add(indexes[indexes.Count - 1].AddCreate(-1, 0, 0));
                }
            }

            direction = (direction + 1) % 4;
            if (++step > 1)
            {
                step = 0;
                if (length < size)
                {
                    length++;
                }
                else
                {
                    break;
                }
            }
        }

        return indexes;
    }

    /// <summary>
    /// Builds a filled square of (2 * range + 1)^2 indexes including this one, with x in the outer
    /// loop and z inner; a negative range gives an empty list.
    /// </summary>
    public List<ChunkIndex> GetRect(int range)
    {
        List<ChunkIndex> indexes = new List<ChunkIndex>();
        for (int i = -range; i <= range; i++)
        {
            for (int j = -range; j <= range; j++)
            {
                indexes.Add(AddCreate(i, 0, j));
            }
        }

        return indexes;
    }

    /// <summary>
    /// Returns only the ring at Chebyshev distance range, which is 8 * range indexes when range
    /// &gt; 0 (8 for range 1, 16 for range 2). The loop adds the four edges without their ends, and
    /// the corners are appended once afterwards so none repeats.
    /// </summary>
    public List<ChunkIndex> GetRangeAround(int range)
    {
        List<ChunkIndex> indexes = new List<ChunkIndex>();
        if (range == 0)
        {
            indexes.Add(this);
            return indexes;
        }

        for (int i = -range + 1; i < range; i++)
        {
            indexes.Add(AddCreate(i, 0, range));
            indexes.Add(AddCreate(i, 0, -range));
            indexes.Add(AddCreate(range, 0, i));
            indexes.Add(AddCreate(-range, 0, i));
        }

        indexes.Add(AddCreate(range, 0, range));
        indexes.Add(AddCreate(range, 0, -range));
        indexes.Add(AddCreate(-range, 0, range));
        indexes.Add(AddCreate(-range, 0, -range));
        return indexes;
    }

    /// <summary>
    /// Side neighbours only, in the order Top, Right, Bottom, Left.
    /// </summary>
    private List<ChunkIndex> GetNeighboursGrid()
    {
        List<ChunkIndex> neighbours = new List<ChunkIndex>();
        neighbours.Add(GetNeighbour(Direction.Top));
        neighbours.Add(GetNeighbour(Direction.Right));
        neighbours.Add(GetNeighbour(Direction.Bottom));
        neighbours.Add(GetNeighbour(Direction.Left));
        return neighbours;
    }

    private List<ChunkIndex> GetNeighbours()
    {
        List<ChunkIndex> neighbours = new List<ChunkIndex>();
        // Adds one entry per Direction value in the order Enum.GetValues returns them. A value
        // without a case in GetNeighbour yields this index itself.
        foreach (Direction dir in Enum.GetValues(typeof(Direction)))
        {
            neighbours.Add(GetNeighbour(dir));
        }

        return neighbours;
    }

    public ChunkIndex GetNeighbour(Direction dir)
    {
        // Top is +z and Right is +x; the diagonal cases combine the two.
        switch (dir)
        {
            case Direction.Top:
                return AddCreate(0, 0, 1);

            case Direction.TopRight:
                return AddCreate(1, 0, 1);

            case Direction.Right:
                return AddCreate(1, 0, 0);

            case Direction.BottomRight:
                return AddCreate(1, 0, -1);

            case Direction.Bottom:
                return AddCreate(0, 0, -1);

            case Direction.BottomLeft:
                return AddCreate(-1, 0, -1);

            case Direction.Left:
                return AddCreate(-1, 0, 0);

            case Direction.TopLeft:
                return AddCreate(-1, 0, 1);
        }

        return this;
    }

    public bool IsEqual(IVector3Index other)
    {
        // Goes through Equals, so an IVector3Index of another type is never equal, even with the
        // same coordinates.
        return this.Equals(other);
    }

    public int GetX()
    {
        return x;
    }

    public int GetY()
    {
        return y;
    }

    public int GetZ()
    {
        return z;
    }
}
