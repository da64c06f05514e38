/*
 * Builds and maintains one terrain tile. Generate caches components and shared settings, then
 * CreateChunk fetches a height and color grid at a level of detail, lowers ocean points to the
 * ocean floor, and builds mesh data either inline or on a thread-pool worker. The result is handed
 * back through fields guarded by lock(this), and Update on the main thread applies it: mesh,
 * materials, water plane, structures, mobs and collider. ChunkCreator calls ChangeLod and
 * EnableCollider as the followed object moves, and GetTriangleHit maps a grid position to the
 * plane of the terrain triangle under it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WorldGenerator;
using Structures;
using Mobs;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Chunk : MonoBehaviour, IIndexable
{
    public bool createLakes;
    public ChunkIndex index;

    /// <summary>
    /// Builds a dotted path from the root chunk down: a chunk whose parent's id is "A" yields "A."
    /// followed by its own index text, and a root chunk yields only its index text.
    /// </summary>
    public string globalId
    {
        get
        {
            if (parent != null)
                return string.Format("{0}.{1}", parent.globalId, index.ToString());
            return index.ToString();
        }
    }

    public GameObject waterSurface;
    public Vector2i texturePos;

    Vector3 waterPos;
    /// <summary>
    /// Static, so every Chunk shares the settings from the most recent Generate call; the struct is
    /// copied on assignment, but its provider and creator references still point to the same
    /// objects.
    /// </summary>
    static ChunkInitDTO dto;
    MeshFilter meshFilter;
    MeshCollider meshCollider;
    MeshRenderer meshRenderer;
    public Chunk parent;

    public List<Chunk> subChunks;

    public MobGenerator mobGenerator;
    public StructureGenerator structureGenerator;
    /// <summary>
    /// Stays -1 until Generate runs; ChangeLod compares against it to skip rebuilds at an unchanged
    /// level.
    /// </summary>
    public int currentLodNumber = -1;

    /// <summary>
    /// Set by ApplyOcean when any grid point is ocean-colored or clear; UseMeshData then attaches a
    /// water plane.
    /// </summary>
    public bool containsWater;
    public List<GameObject> subObjectsWater;
    /// <summary>
    /// Set from outside; when it is true after a mesh is applied, the chunk rebuilds once more at
    /// the end of the frame.
    /// </summary>
    public bool needsToRegenerate;
    /// <summary>
    /// Grid the pending mesh is built from, and the value a worker's result is matched against;
    /// Update nulls it once the mesh is applied.
    /// </summary>
    private ChunkData data;
    LodInfo lodInfo;
    /// <summary>
    /// meshInfo and shouldCreateMesh are the hand-off from the mesh builder to Update; both are
    /// only touched under lock(this).
    /// </summary>
    private MeshInformation meshInfo;
    private bool shouldCreateMesh;

    /// <summary>
    /// Halves the grid resolution per level, but never below 3 points: baseSize 64 gives 64 at lod
    /// 0 and 16 at lod 2, while lod 5 gives floor(64/32) = 2, which is raised to 3.
    /// </summary>
    public static int GetLodDataSize(int lod, int baseSize)
    {
        return Mathf.Max(3, Mathf.FloorToInt((((float)baseSize) / (Mathf.Pow(2, (float)lod)))));
    }

    /// <summary>
    /// Sampling parameters for one level. sizeOfStep is chosen so that lodDataSize * sizeOfStep
    /// always equals baseSize * baseStep, and shading is flat up to lod 3 and smooth beyond.
    /// Example: baseSize 64, baseStep 0.1 and lod 2 give 16 points spaced 64/16*0.1 = 0.4 apart.
    /// </summary>
    public struct LodInfo
    {
        public int lod;
        public int lodDataSize;
        public float sizeOfStep;
        public ShadingType shading;

        public LodInfo(int lod, int baseSize, float baseStep)
        {
            this.lod = lod;
            lodDataSize = GetLodDataSize(lod, baseSize);
            sizeOfStep = ((float)baseSize / (float)lodDataSize) * baseStep;
            shading = lod > 3 ? ShadingType.Smooth : ShadingType.Flat;
        }
    }

    /// <summary>
    /// Must run before any member that reads dto or the generators. Water objects from an earlier
    /// generation are destroyed first. The mob and structure generators are then recreated for this
    /// index, and the renderer and filter are cached because UseMeshData needs them when the mesh
    /// arrives.
    /// </summary>
    public void Generate(ChunkIndex index, ChunkInitDTO dataObject, int lod)
    {
        this.index = index;
        currentLodNumber = lod;
        dto = dataObject;
        waterPos = new Vector3(0, dto.oceanHeight, 0);
        RemoveWater();
        mobGenerator = new MobGenerator(this, index, dto);
        structureGenerator = new StructureGenerator(this, index, dto);
        meshRenderer = GetComponent<MeshRenderer>();
        meshFilter = GetComponent<MeshFilter>();
        CreateChunk(lod);
    }

    void RemoveWater()
    {
        if (subObjectsWater != null)
        {
            foreach (GameObject subObject in subObjectsWater)
            {
                Destroy(subObject);
            }
        }
        subObjectsWater = new List<GameObject>();
    }

    /// <summary>
    /// Clearing shouldCreateMesh in the same locked step as the data swap discards a finished mesh
    /// that Update has not yet applied. Ocean adjustment runs on the calling thread before meshing.
    /// With instant set, the mesh is built synchronously, but it is still applied by the next
    /// Update. The fetch also overwrites texturePos.
    /// </summary>
    public void CreateChunk(int lod, bool instant = false)
    {
        lodInfo = new LodInfo(lod, dto.dataSize, dto.stepSize);
        lock (this)
        {
            // A mesh still being built from the data replaced here is dropped (see GenerateMeshInstant).
            data = dto.provider.GetChunkData(index, lodInfo.lodDataSize, lodInfo.sizeOfStep, dto.scale, lod, out texturePos);
            shouldCreateMesh = false;
        }
        // Mutates the grid's points in place, so the mesh sees ocean floor heights.
        ApplyContextInformation(data, lod);
        if (instant)
        {
            GenerateMeshInstant(data, lodInfo);
        }
        else
        {
            GenerateMeshData(data, lodInfo);
        }
    }

    /// <summary>
    /// Runs on the main thread from Update. The mesh is assigned before RegenerateCollider because
    /// the collider copies MeshFilter.mesh. Structures and mobs receive the same grid and level.
    /// meshData is cleared at the end. When the save manager is registered, it is told the chunk
    /// spawned after every mesh application, including rebuilds.
    /// </summary>
    void UseMeshData(MeshInformation meshData, ChunkData data, int lod)
    {
        RegenerateMesh(meshData);
        CheckWaterMeshes(meshData);
        if (containsWater)
        {
            GetWaterPlane();
        }
        structureGenerator.UpdateStructures(data, lod);
        mobGenerator.UpdateMobs(data, lod);
        RegenerateCollider();
        structureGenerator.ApplyStructureData();
        if (needsToRegenerate)
        {
            StartCoroutine(Regenerate());
        }
        meshData.Clear();
        if (Common.Managers.Manager.Contains<SaveTransformManager>())
        {
            Common.Managers.Manager.Get<SaveTransformManager>().ChunkSpawned(this);
        }
    }

    /// <summary>
    /// Waits for the end of the frame so the rebuild starts after the current mesh is in place; the
    /// flag is cleared only after CreateChunk has queued new work.
    /// </summary>
    IEnumerator Regenerate()
    {
        yield return new WaitForEndOfFrame();
        CreateChunk(currentLodNumber);
        needsToRegenerate = false;
    }

    void CheckWaterMeshes(MeshInformation data)
    {
        List<int> waterVertexes = data.GetSubtris(PixelColorsProvider.PixelType.LAKE);
        if (waterVertexes == null)
        {
            return;
        }
        Dictionary<int, int> vertexMapping = new Dictionary<int, int>();
        List<Vector3> vertices = new List<Vector3>();
        List<int> tris = new List<int>();
        waterVertexes.ForEach(index =>
        {
            if (vertexMapping.ContainsKey(index))
            {
                tris.Add(vertexMapping[index]);
            }
            else
            {
                vertices.Add(data.vertices[index]);
                vertices[vertices.Count - 1] = vertices[vertices.Count - 1].WithY(0);
                vertexMapping[index] = vertices.Count - 1;
                tris.Add(vertices.Count - 1);
            }
        });
        float waterSurfaceHeight = dto.sectorKeeper.GetHeightOfNearestLake(transform.position);
    }

    /// <summary>
    /// Replaces any existing surface with a new fragment from the world's water solution, parented
    /// at the ocean height and at unit scale.
    /// </summary>
    void GetWaterPlane()
    {
        if (waterSurface != null)
        {
            Destroy(waterSurface.gameObject);
        }
        waterSurface = WorldSupervisor.instance.waterSolution.GetWaterFragment();
        waterSurface.transform.SetParent(transform);
        waterSurface.transform.localPosition = waterPos;
        waterSurface.transform.localScale = Vector3.one;
    }

    private GameObject CreateWaterSubobject(Mesh mesh, float posY)
    {
        var go = Instantiate(waterSurface);
        go.GetComponent<MeshFilter>().mesh = mesh;
        subObjectsWater.Add(go);
        go.transform.SetParent(transform);
        go.transform.localScale = Vector3.one * 1.1f;
        go.transform.localPosition = new Vector3(0, posY, 0);
        return go;
    }

    /// <summary>
    /// Main-thread consumer of the hand-off. Holding the lock while applying keeps a worker from
    /// publishing a new result mid-application. Afterwards data and meshInfo are nulled, so
    /// GetOrCreateChunkData must fetch the grid again.
    /// </summary>
    void Update()
    {
        lock (this)
        {
            if(shouldCreateMesh && meshInfo.vertices != null)
            {
                UseMeshData(meshInfo, data, lodInfo.lod);
                meshInfo = null;
                data = null;
                shouldCreateMesh = false;
            }
        }
    }

    /// <summary>
    /// data and lodInfo are captured by the lambda, so a later CreateChunk cannot change what this
    /// worker builds from.
    /// </summary>
    void GenerateMeshData(ChunkData data, LodInfo lodInfo)
    {
        System.Threading.ThreadPool.QueueUserWorkItem(p =>
        {
            GenerateMeshInstant(data, lodInfo);
        });
    }

    /// <summary>
    /// Meshing happens outside the lock so Update and CreateChunk are not blocked while it runs;
    /// publishing sets shouldCreateMesh for Update to pick up.
    /// </summary>
    void GenerateMeshInstant(ChunkData data, LodInfo lodInfo)
    {
        MeshInformation created = dto.meshCreator.GetStandardGridMesh(dto.sizeOfChunk, data.points, data.colors, lodInfo.shading);
        lock (this)
        {
            if (data == this.data)
            {
                meshInfo = created;
                shouldCreateMesh = true;
            }
        }
    }

    /// <summary>
    /// Visits every grid point and applies the ocean rule to each.
    /// </summary>
    private void ApplyContextInformation(ChunkData chunkData, int lod)
    {
        for (int i = 0; i < chunkData.points.GetLength(0); i++)
        {
            for (int j = 0; j < chunkData.points.GetLength(1); j++)
            {
                ApplyOcean(chunkData, i, j);
            }
        }
    }

    void ApplyRiver(ChunkData chunkData, int x, int y)
    {
        if (chunkData.colors[x, y].Equals(PixelColorsProvider.GetColor(PixelColorsProvider.PixelType.RIVER)))
        {
            chunkData.points[x, y] -= dto.riverDepth;
        }
    }

    void ApplyLake(ChunkData chunkData, int x, int y)
    {
        if (chunkData.colors[x, y].Equals(PixelColorsProvider.GetColor(PixelColorsProvider.PixelType.LAKE)))
        {
            chunkData.points[x, y] = dto.sectorKeeper.GetHeightOfNearestLake(index.GetWorldPosition(dto.dataSize)) - dto.lakeDepth;
        }
    }

    /// <summary>
    /// Points colored as ocean, or fully transparent, have their height replaced by the provider's
    /// ocean floor. The cell size passed is sizeOfChunk / (points - 1): with sizeOfChunk 32 and 17
    /// points per side it is 2.
    /// </summary>
    void ApplyOcean(ChunkData chunkData, int x, int y)
    {
        if (chunkData.colors[x, y].Equals(PixelColorsProvider.GetColor(PixelColorsProvider.PixelType.OCEAN)) || chunkData.colors[x, y].Equals(Color.clear))
        {
            chunkData.points[x, y] = dto.provider.GetOceanFloor(index, dto.oceanPerlinScale, dto.oceanHardOffset, dto.sizeOfChunk, (float)dto.sizeOfChunk / (float)(chunkData.points.GetLength(0) - 1), x, y);
            containsWater = true;
        }
    }

    /// <summary>
    /// Builds a new Mesh and picks its materials from the biome set.
    /// </summary>
    void RegenerateMesh(MeshInformation meshInfo)
    {
        this.meshFilter.mesh = meshInfo.CreateMesh();
        meshRenderer.materials = meshInfo.GetMaterials(dto.biomMaterials);
    }

    void DrawEdges(MeshEdges edges)
    {
        DrawLine(edges.top, Color.blue);
        DrawLine(edges.left, Color.green);
        DrawLine(edges.right, Color.cyan);
        DrawLine(edges.bottom, Color.red);
    }

    void DrawTriangle(Vector3 v0, Vector3 v1, Vector3 v2, Color color)
    {
        Debug.DrawLine(v0, v1, color, 100);
        Debug.DrawLine(v1, v2, color, 100);
        Debug.DrawLine(v2, v0, color, 100);
    }

    void DrawLine(List<Vector3> line, Color color)
    {
        for (int i = 0; i < line.Count - 1; i++)
        {
            Debug.DrawLine(line[i] + transform.position, line[i + 1] + transform.position, color, 30000);
        }
    }

    /// <summary>
    /// Returns without work when the level is unchanged, or when no mesh creator or MeshFilter is
    /// available; otherwise it records the level and rebuilds asynchronously.
    /// </summary>
    public void ChangeLod(int lod, bool force)
    {
        if (currentLodNumber == lod)
        {
            return;
        }
        MeshFilter filter = GetComponent<MeshFilter>();
        if (dto.meshCreator == null || filter == null)
        {
            return;
        }       
        currentLodNumber = lod;
        CreateChunk(lod);
    }
    public void OnNeighbourCreated(ChunkIndex created)
    {
    }
    /// <summary>
    /// Classifies which half of a grid cell pos falls in. Cells whose integer coordinates have
    /// equal parity are split by the x = y diagonal: 0 below it, 1 on or above it. Mixed-parity
    /// cells use the other diagonal: 2 when y &lt; 1 - x, else 3. Example: (2.7, 4.2) is even/even
    /// with 0.7 &gt; 0.2, giving 0; (3.2, 4.5) is odd/even with 0.8 &gt; 0.5, giving 2.
    /// </summary>
    int GetTriangleType(Vector2 pos)
    {
        int isXEven = Mathf.FloorToInt(pos.x) % 2;
        int isYEven = Mathf.FloorToInt(pos.y) % 2;
        float xNormal = Mathf.Repeat(pos.x, 1f);
        float yNormal = Mathf.Repeat(pos.y, 1f);
        if (isXEven == 0 && isYEven == 0)
        {
            return xNormal > yNormal ? 0 : 1;
        }
        if (isXEven == 0 && isYEven == 1)
        {
            return (-xNormal + 1f) > yNormal ? 2 : 3;
        }
        if (isXEven == 1 && isYEven == 0)
        {
            return (-xNormal + 1f) > yNormal ? 2 : 3;
        }
        return xNormal > yNormal ? 0 : 1;
    }

    /// <summary>
    /// pos is in grid cells, and positions holds heights indexed [x, y]. Corners become world X/Z
    /// by scaling by cellSize and offsetting by the chunk position minus half the chunk size, so
    /// the grid is centered on the transform. A cell at or beyond the last row or column returns a
    /// default Plane; otherwise the plane passes through the three corners of the triangle
    /// GetTriangleType picked.
    /// </summary>
    public Plane GetTriangleHit(float[,] positions, Vector2 pos)
    {
        Plane plane = new Plane();
        int rowCount = positions.GetLength(0);
        int xIndex = Mathf.FloorToInt(pos.x);
        int yIndex = Mathf.FloorToInt(pos.y);

        float cellSize = (dto.sizeOfChunk / (float)(rowCount - 1));
        float halfChunkSize = dto.sizeOfChunk / 2f;
        var dir = GetTriangleType(pos);
        float botLeftX = xIndex * cellSize + transform.GetPositionX() - halfChunkSize;
        float botRightX = (xIndex + 1) * cellSize + transform.GetPositionX() - halfChunkSize;
        float botLeftZ = yIndex * cellSize + transform.GetPositionZ() - halfChunkSize;
        float topLeftZ = (yIndex + 1) * cellSize + transform.GetPositionZ() - halfChunkSize;
        if (xIndex + 1 >= rowCount || yIndex + 1 >= rowCount)
        {
            return plane;
        }
        if (dir == 0)
        {
            plane = new Plane(
                new Vector3(botLeftX, positions[xIndex, yIndex], botLeftZ),
                new Vector3(botRightX, positions[xIndex + 1, yIndex], botLeftZ),
                new Vector3(botRightX, positions[xIndex + 1, yIndex + 1], topLeftZ));
        }
        if (dir == 1)
        {
            plane = new Plane(
                new Vector3(botRightX, positions[xIndex + 1, yIndex + 1], topLeftZ),
                new Vector3(botLeftX, positions[xIndex, yIndex + 1], topLeftZ),
                new Vector3(botLeftX, positions[xIndex, yIndex], botLeftZ));
        }
        if (dir == 2)
        {
            plane = new Plane(
                new Vector3(botLeftX, positions[xIndex, yIndex], botLeftZ),
                new Vector3(botRightX, positions[xIndex + 1, yIndex], botLeftZ),
                new Vector3(botLeftX, positions[xIndex, yIndex + 1], topLeftZ));
        }
        if (dir == 3)
        {
            plane = new Plane(
                new Vector3(botRightX, positions[xIndex + 1, yIndex + 1], topLeftZ),
                new Vector3(botLeftX, positions[xIndex, yIndex + 1], topLeftZ),
                new Vector3(botRightX, positions[xIndex + 1, yIndex], botLeftZ));
        }
        return plane;
    }

    /// <summary>
    /// Only refreshes an existing, enabled collider; a disabled one receives the mesh when
    /// EnableCollider turns it on.
    /// </summary>
    public void RegenerateCollider()
    {
        if (meshCollider == null)
        {
            return;
        }
        if (meshCollider.enabled)
        {
            meshCollider.sharedMesh = GetComponent<MeshFilter>().mesh;
        }
    }

    /// <summary>
    /// Mobs are notified on every call, even when nothing changes. The collider component is looked
    /// up or added only when enabling, so disabling a chunk that never had one does nothing more.
    /// Enabling assigns the current mesh because RegenerateCollider skips disabled colliders.
    /// </summary>
    public void EnableCollider(bool enable)
    {
        mobGenerator.OnChunkColliderEnable(enable);
        if (meshCollider == null)
        {
            if (!enable)
            {
                return;
            }
            meshCollider = GetComponent<MeshCollider>();
        }
        if (meshCollider == null)
        {
            meshCollider = gameObject.AddComponent<MeshCollider>();
        }
        if (meshCollider.enabled == enable)
        {
            return;
        }
        meshCollider.enabled = enable;
        if (enable)
        {
            meshCollider.sharedMesh = GetComponent<MeshFilter>().mesh;
        }
    }
    
    public IVector3Index GetIndex()
    {
        return index;
    }

    /// <summary>
    /// Returns the cached grid, or fetches a new one after Update has released it. The fetch uses
    /// the current lodInfo sizes but passes 0 as the level argument, and it overwrites texturePos.
    /// </summary>
    public ChunkData GetOrCreateChunkData()
    {
        data = data == null ? dto.provider.GetChunkData(index, lodInfo.lodDataSize, lodInfo.sizeOfStep, dto.scale, 0, out texturePos) : data;
        return data;
    }
}

/// <summary>
/// Settings built by ChunkCreator.InitFromObject and passed to every chunk's Generate.
/// </summary>
public struct ChunkInitDTO
{
    public int dataSize;
    public int sizeOfChunk;
    public float stepSize;
    public float scale;
    /// <summary>
    /// Vertical scale per data sample: scale 20 with dataSize 64 gives 0.3125.
    /// </summary>
    public float positionScale
    {
        get { return scale / dataSize; }
    }
    public float riverDepth;
    public float lakeDepth;
    public float oceanPerlinScale;
    public float oceanHardOffset;
    public float oceanHeight;
    public ChunkCreator chunkCreator;
    public MeshCreator meshCreator;
    public ChunkDataProvider provider;
    public StructureDataProvider structureProvider;
    public StructureSupervisor structureSpawner;
    public MobDataProvider mobProvider;
    public MobsSupervisor mobSpawner;

    public BiomMaterials biomMaterials;
    public SectorKeeper sectorKeeper;
    public Material material;
}
