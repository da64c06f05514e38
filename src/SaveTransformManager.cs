using Common.Managers;
using UnityEngine;

/// <summary>
/// Saves and restores the transforms of runtime-spawned objects (mobs) per chunk. Every caller
/// asks Manager.Contains first, so the world runs without one in the scene; keeping those
/// transforms is a later job.
/// </summary>
public class SaveTransformManager : Manager
{
    public void ChunkSpawned(Chunk chunk)
    {
        throw new System.NotImplementedException();
    }

    public void ChunkDespawned(Chunk chunk)
    {
        throw new System.NotImplementedException();
    }

    public void OnGameplayStarted()
    {
        throw new System.NotImplementedException();
    }

    public void AddRuntimePrefab(GameObject prefab, bool spawnedAtRuntime)
    {
        throw new System.NotImplementedException();
    }
}
