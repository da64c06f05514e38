/*
 * Keeps a set of chunks spawned around followedObject. Init stores the data suppliers, builds the
 * bookkeeping containers and returns the ChunkInitDTO every chunk receives; Update does nothing
 * until StartSpawning is called. Each frame it queues nearby indexes and spawns up to
 * chunksPerFrame of them. When the object changed chunk, chunks were spawned or the loop timer
 * elapsed, it scans every chunk to mark far ones for removal, toggle colliders and queue level
 * changes, which a coroutine applies one per frame. Marked chunks are destroyed at the end of
 * Update.
 */
using UnityEngine;
using System.Collections.Generic;
using WorldGenerator;
using Structures;
using System.Collections.Specialized;
using System;
using System.Collections;
using Common.Managers;
using Mobs;

/// <summary>
/// Spawns and creates chunks
/// </summary>
public class ChunkCreator : MonoBehaviour
{

    ChunkCreator _instance;
    /// <summary>
    /// Per-component property, not static: the first read searches the scene for any ChunkCreator
    /// and caches it.
    /// </summary>
    public ChunkCreator instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ChunkCreator>();
            }
            return _instance;
        }
    }

    bool startedSpawning;
    public GameObject followedObject;
    ChunkIndex lastPlayerIndex;

    /// <summary>
    /// Recomputed from the followed object's position on each read.
    /// </summary>
    ChunkIndex currentObjectIndex
    {
        get
        {
            return ChunkIndex.GetFromPosition(followedObject.transform.position, worldConfig.sizeOfChunk);
        }
    }
    public bool changeColor;
    public Material mainChunkMaterial;
    MeshCreator generator;
    /// <summary>
    /// This dictionary and chunkIndexToChunk are kept in step: CreateChunk adds to both, and
    /// RemoveUnneeded removes from both.
    /// </summary>
    public Dictionary<ChunkIndex, Transform> spawnedChunks;
    public Dictionary<ChunkIndex, Chunk> chunkIndexToChunk;
    GameObject chunkParent;
    public WorldCreatorConfig worldConfig;

    //Suppliers:
    ChunkDataProvider dataProvider;
    StructureDataProvider structuresProvider;
    StructureSupervisor structureSupervisor;
    MobDataProvider mobsProvider;
    MobsSupervisor mobSupervisor;
    ChunkInitDTO chunkInit;
    BiomMaterials biomMaterialsProvider;
    SectorKeeper sectorKeeper;

    HashSet<ChunkIndex> toRemove = new HashSet<ChunkIndex>();
    /// <summary>
    /// Keyed by index and level together. Re-queueing a chunk at the same level overwrites its
    /// entry, while a different level adds a second entry; entries are applied in insertion order.
    /// </summary>
    OrderedDictionary toChangeLod = new OrderedDictionary();

    float lastChunkLoopTime;
    float despawnDistance;
    HashSet<ChunkIndex> indexesAtStack;
    Queue<ChunkIndex> indexesQueue;
    int createdChunksThisFrame = 1;

    /// <summary>
    /// Must run before StartSpawning. GetReadyForSpawning creates the containers and fetches the
    /// MeshCreator that InitFromObject puts into the DTO, so their order matters.
    /// </summary>
    public ChunkInitDTO Init(ChunkDataProvider dataProvider, StructureDataProvider structuresProvider, StructureSupervisor structureSupervisor, BiomMaterials biomMaterials, SectorKeeper sectorKeeper, WorldCreatorConfig config, MobDataProvider mobsProvider, MobsSupervisor mobSupervisor)
    {
        this.dataProvider = dataProvider;
        biomMaterialsProvider = biomMaterials;
        this.structureSupervisor = structureSupervisor;
        this.sectorKeeper = sectorKeeper;
        this.structuresProvider = structuresProvider;
        worldConfig = config;
        this.mobsProvider = mobsProvider;
        this.mobSupervisor = mobSupervisor;
        GetReadyForSpawning();
        return InitFromObject();
    }

    public void StartSpawning()
    {
        startedSpawning = true;
    }

    ChunkInitDTO InitFromObject()
    {

        // Distances are measured in chunk widths, so with spawningRange 5, chunks are dropped
        // beyond 6.1 widths, leaving a margin past the spawn spiral.
        despawnDistance = worldConfig.spawningRange + 1.1f;
        chunkInit = new ChunkInitDTO()
        {
            chunkCreator = this,
            dataSize = worldConfig.dataSize,
            sizeOfChunk = worldConfig.sizeOfChunk,
            stepSize = 0.1f,
            scale = worldConfig.scaleY,
            meshCreator = generator,
            provider = dataProvider,
            structureProvider = structuresProvider,
            structureSpawner = structureSupervisor,
            mobProvider = mobsProvider,
            mobSpawner = mobSupervisor,
            material = mainChunkMaterial,
            biomMaterials = biomMaterialsProvider,
            riverDepth = worldConfig.riverDepth,
            lakeDepth = worldConfig.lakeDepth,
            sectorKeeper = sectorKeeper,
            oceanHardOffset = worldConfig.oceanHardOffset,
            oceanPerlinScale = worldConfig.oceanPerlinScale,
            oceanHeight = worldConfig.oceanHeight
        };
        return chunkInit;
    }

    void GetReadyForSpawning()
    {
        CreateParent();
        spawnedChunks = new Dictionary<ChunkIndex, Transform>();
        chunkIndexToChunk = new Dictionary<ChunkIndex, Chunk>();
        indexesAtStack = new HashSet<ChunkIndex>();
        indexesQueue = new Queue<ChunkIndex>();
        generator = GetComponent<MeshCreator>();
    }

    /// <summary>
    /// Removal runs after AllChunkLoop has finished iterating spawnedChunks, because removing
    /// entries during that foreach would throw. Any frame that spawned chunks triggers a full scan,
    /// so new chunks get their colliders and queued levels right away.
    /// </summary>
    void Update()
    {
        if (!startedSpawning)
            return;
        AddNewIndexes();
        SpawnNewChunks();
        if (HaveObjectChangedChunk() || createdChunksThisFrame > 0 || Time.time - lastChunkLoopTime > worldConfig.chunkLoopTimer)
        {
            lastChunkLoopTime = Time.time;
            AllChunkLoop();
            lastPlayerIndex = currentObjectIndex;
        }
        RemoveUnneeded();
    }

    bool HaveObjectChangedChunk()
    {
        return !ChunkIndex.GetFromPosition(followedObject.transform.position, worldConfig.sizeOfChunk).Equals(lastPlayerIndex);
    }


    /// <summary>
    /// The followed object's position is flattened to Y 0. A chunk marked for removal is skipped
    /// for collider and level work. Only chunks whose computed level differs from their current one
    /// are queued, and every call starts another ChangeLodLoop coroutine.
    /// </summary>
    void AllChunkLoop()
    {
        Vector3 followedObjectPosition = followedObject.transform.position.WithY(0);
        foreach (KeyValuePair<ChunkIndex, Transform> pair in spawnedChunks)
        {
            Chunk chunk = pair.Value.GetComponent<Chunk>();
            float distance = CalculateChunkDistance(pair.Value.position, followedObjectPosition);
            DestroyFarAway(pair.Key, distance);
            if (toRemove.Contains(pair.Key))
            {
                continue;
            }
            ActivateCollidersOnNear(chunk, distance);            
            int lod = GetLodNumber(distance);
            if (lod != chunk.currentLodNumber)
            {
                ChunkIndexLod chunkLod = new ChunkIndexLod(chunk.index, lod);
                toChangeLod[chunkLod] = chunkLod;
            }
        }
        StartCoroutine(ChangeLodLoop());
    }

    /// <summary>
    /// Applies one queued change per frame to spread the rebuild cost; entries for chunks already
    /// removed are dropped without work.
    /// </summary>
    IEnumerator ChangeLodLoop()
    {
        while (toChangeLod.Count > 0)
        {
            ChunkIndexLod changeLod = (ChunkIndexLod)toChangeLod[0];
            if (chunkIndexToChunk.ContainsKey(changeLod.chunkIndex))
            {
                UpdateLodOnChunks(chunkIndexToChunk[changeLod.chunkIndex], changeLod.lod);                
            }
            toChangeLod.RemoveAt(0);
            yield return new WaitForEndOfFrame();
        }
    }

    struct ChunkIndexLod
    {
        public ChunkIndex chunkIndex;
        public int lod;

        public ChunkIndexLod(ChunkIndex chunkIndex, int lod)
        {
            this.chunkIndex = chunkIndex;
            this.lod = lod;
        }
    }

    public class UpdatedEndedArgs : EventArgs
    {
        public long generationMiliseconds;
        public long destructionMiliseconds;

        public UpdatedEndedArgs(long generationTime, long destructionTime)
        {
            generationMiliseconds = generationTime;
            destructionMiliseconds = destructionTime;
        }
    }

    float CalculateChunkDistance(Vector3 chunkPos)
    {
        Vector3 followedObjectPosition = followedObject.transform.position.WithY(0);
        return CalculateChunkDistance(chunkPos, followedObjectPosition);
    }

    /// <summary>
    /// Distance in chunk widths: 96 units with sizeOfChunk 32 gives 3.
    /// </summary>
    float CalculateChunkDistance(Vector3 chunkPos, Vector3 objectPos)
    {
        return Vector3.Distance(chunkPos, objectPos) / worldConfig.sizeOfChunk;
    }

    /// <summary>
    /// When the save manager is registered, it is told before the GameObject is destroyed; the set
    /// is then replaced with an empty one.
    /// </summary>
    void RemoveUnneeded()
    {
        foreach (var index in toRemove)
        {
            if (Manager.Contains<SaveTransformManager>())
            {
                Manager.Get<SaveTransformManager>().ChunkDespawned(chunkIndexToChunk[index]);
            }
            Destroy(spawnedChunks[index].gameObject);
            spawnedChunks.Remove(index);
            chunkIndexToChunk.Remove(index);
        }
        toRemove = new HashSet<ChunkIndex>();
    }

    /// <summary>
    /// Only marks the chunk; destruction happens in RemoveUnneeded. Indexes present in
    /// indexesAtStack are kept.
    /// </summary>
    void DestroyFarAway(ChunkIndex key, float distance)
    {
        if (!indexesAtStack.Contains(key) && distance > despawnDistance)
        {
            toRemove.Add(key);
        }
    }

    GameObject CreateParent()
    { 
        chunkParent = new GameObject("ChunkParent");
        return chunkParent;
    }

    void SpawnNearby()
    {
        SpawnNewChunks();
    }

    void ActivateCollidersOnNear(Chunk chunk, float distance)
    {
        chunk.EnableCollider(distance < worldConfig.colliderChunkDisance);
    }

    /// <summary>
    /// Raises distance to lodPow and divides by lodDiff: distance 4, lodPow 2 and lodDiff 8 give
    /// floor(16 / 8) = 2.
    /// </summary>
    int GetLodNumber(float distance)
    {
        return Mathf.FloorToInt(Mathf.Pow(distance, worldConfig.lodPow) / worldConfig.lodDiff);
    }

    void UpdateLodOnChunks(Chunk chunk, int lod)
    {
        chunk.ChangeLod(lod, false);
    }
    
    /// <summary>
    /// Dequeues until the queue is empty or chunksPerFrame chunks were created. Indexes that are
    /// already spawned are consumed without counting toward the limit. Update reads the counter to
    /// decide whether to force a full scan.
    /// </summary>
    void SpawnNewChunks()
    {       
        createdChunksThisFrame = 0;
        while (true)
        {
            if (indexesQueue.Count == 0 || indexesQueue.Peek() == null)
                break;
            var index = indexesQueue.Dequeue();
            indexesAtStack.Remove(index);
            if (!spawnedChunks.ContainsKey(index))
            {
                CreateChunk(index);
                createdChunksThisFrame++;
            }

            if (createdChunksThisFrame >= worldConfig.chunksPerFrame)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Enqueues every index of the spiral around the object that is neither spawned nor listed in
    /// indexesAtStack.
    /// </summary>
    void AddNewIndexes()
    {
        GetNearByIndexes(followedObject.transform.position).ForEach(index =>
        {
            if (spawnedChunks.ContainsKey(index) || indexesAtStack.Contains(index))
            {
                return;
            }
            indexesQueue.Enqueue(index);
        });
    }

    List<ChunkIndex> GetNearByIndexes(Vector3 position)
    {
        position = position.WithY(0);
        var indexes = new List<ChunkIndex>();
        indexes.AddRange(ChunkIndex.GetFromPosition(position, worldConfig.sizeOfChunk).GetSpiral(worldConfig.spawningRange));
        return indexes;
    }

    public bool TryToGetChunk(ChunkIndex index, out Chunk chunk)
    {
        if (chunkIndexToChunk.ContainsKey(index))
        {
            chunk = chunkIndexToChunk[index];
            return true;
        }
        chunk = null;
        return false;
    }

    public bool ChunkExist(ChunkIndex index)
    {
        return spawnedChunks.ContainsKey(index);
    }

    /// <summary>
    /// Reads spawnedChunks, unlike the out overload, which reads chunkIndexToChunk. Returns null
    /// when the chunk is absent, and GetNeighbour passes that null through.
    /// </summary>
    public Chunk TryToGetChunk(ChunkIndex index)
    {
        if (spawnedChunks.ContainsKey(index))
        {
            return spawnedChunks[index].GetComponent<Chunk>();
        }
        return null;
    }

    public Chunk GetNeighbour(ChunkIndex index, Direction dir)
    {
        return TryToGetChunk(index.GetNeighbour(dir));
    }

    /// <summary>
    /// The starting level is computed from the local offset. Generate runs before the chunk is
    /// registered. Each already-spawned neighbour in neighboursGrid is then told about the new
    /// index.
    /// </summary>
    GameObject CreateChunk(ChunkIndex index)
    {
        Chunk chunk = Instantiate<Chunk>(worldConfig.chunk);
        Vector3 offset = index.GetWorldPosition(worldConfig.sizeOfChunk);
        chunk.name = "chunk_" + index;
        chunk.transform.SetParent(chunkParent.transform);
        chunk.transform.localPosition = offset;
        chunk.Generate(index, chunkInit, GetLodNumber(CalculateChunkDistance(offset)));

        spawnedChunks.Add(index, chunk.transform);
        chunkIndexToChunk.Add(index, chunk);
        index.neighboursGrid.ForEach(neighbour => InformChunkOnCreationIfExist(neighbour, index));
        return chunk.gameObject;
    }

    void InformChunkOnCreationIfExist(ChunkIndex index, ChunkIndex created)
    {
        if (chunkIndexToChunk.ContainsKey(index))
        {
            chunkIndexToChunk[index].OnNeighbourCreated(created);
        }
    }

    GameObject CreateChunkAtIndex(ChunkIndex index)
    {
        return CreateChunk(index);
    }
}
