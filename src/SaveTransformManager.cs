using System.Collections.Generic;
using Common.Managers;
using Mobs;
using UnityEngine;

/// <summary>
/// Keeps the transforms of the objects spawned at runtime per chunk: the mobs, whose prefabs
/// MobsSupervisor registers. When a chunk despawns, where each of its mobs stands and how it is
/// turned are kept under the chunk's index; when the chunk is built again they are given back
/// to the mobs already there and to the mobs' records, by which the chunk's generator places the
/// mobs it has not created yet (and which go to the chunk's file when its mobs are next saved).
/// A new gameplay forgets what a former one kept.
/// </summary>
public class SaveTransformManager : Manager
{
    private readonly Dictionary<GameObject, bool> runtimePrefabs = new Dictionary<GameObject, bool>();
    private readonly Dictionary<ChunkIndex, Dictionary<MobInstanceData, (Vector3 position, float yRot)>> kept =
        new Dictionary<ChunkIndex, Dictionary<MobInstanceData, (Vector3 position, float yRot)>>();

    public void ChunkSpawned(Chunk chunk)
    {
        Dictionary<MobInstanceData, (Vector3 position, float yRot)> positions;
        if (!kept.TryGetValue(chunk.index, out positions))
        {
            return;
        }

        kept.Remove(chunk.index);
        WorldCreatorConfig config = WorldSupervisor.instance.worldConfig;
        foreach (var pair in positions)
        {
            MobInstanceData data = pair.Key;
            data.placePosition = chunk.index.RealPositionToGrid(pair.Value.position, config.sizeOfChunk, config.dataSize);
            data.yRot = pair.Value.yRot;
            Mob mob;
            if (chunk.mobGenerator.mobs.TryGetValue(data.GetHashCode(), out mob) && mob != null && mob.CanChangeParent())
            {
                mob.Place(pair.Value.position, false);
            }
        }
    }

    /// <summary>
    /// Keeps the transforms of the chunk's mobs that stand on it.
    /// </summary>
    public void ChunkDespawned(Chunk chunk)
    {
        WorldCreatorConfig config = WorldSupervisor.instance.worldConfig;
        var positions = new Dictionary<MobInstanceData, (Vector3 position, float yRot)>();
        foreach (Mob mob in chunk.mobGenerator.mobs.Values)
        {
            bool spawnedAtRuntime;
            if (mob == null || mob.transform.parent != chunk.transform
                || !runtimePrefabs.TryGetValue(mob.mobInfo.prefab, out spawnedAtRuntime) || !spawnedAtRuntime)
            {
                continue;
            }

            Vector2 grid = chunk.index.RealPositionToGrid(mob.transform.position, config.sizeOfChunk, config.dataSize);
            if (grid.x >= 0 && grid.y >= 0 && grid.x < config.dataSize && grid.y < config.dataSize)
            {
                positions[mob.runtimeData] = (mob.transform.position, mob.transform.eulerAngles.y);
            }
        }

        kept[chunk.index] = positions;
    }

    public void OnGameplayStarted()
    {
        kept.Clear();
    }

    /// <summary>
    /// Registers a prefab whose instances are spawned at runtime, so their transforms are kept.
    /// </summary>
    public void AddRuntimePrefab(GameObject prefab, bool spawnedAtRuntime)
    {
        runtimePrefabs[prefab] = spawnedAtRuntime;
    }
}
