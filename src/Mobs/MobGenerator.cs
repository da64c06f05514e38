/*
 * Tracks the mobs of one chunk: the instance data list fetched once from the mob provider, and the
 * spawned Mob components keyed by each data object's hash code. UpdateMobs with chunk data fetches
 * the list on first use. A coroutine then spawns, activates and places missing mobs one per frame
 * at detail level 3 or lower, while higher levels only pass the level to mobs already spawned.
 * RegisterMobToChunk and UnregisterMobFromChunk keep the dictionary and the list in step. The
 * coroutine host must carry a Chunk component, which is read in the constructor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Mobs
{
    public class MobGenerator
    {
        private List<MobInstanceData> chunkMobs;

        public Dictionary<int, Mob> mobs;

        private ChunkInitDTO dto;
        private ChunkIndex index;
        private Chunk chunk;
        private MonoBehaviour coroutineProvider;

        public MobGenerator(MonoBehaviour coroutineProvider, ChunkIndex index, ChunkInitDTO dto)
        {
            this.coroutineProvider = coroutineProvider;
            chunk = coroutineProvider.GetComponent<Chunk>();
            this.dto = dto;
            this.index = index;
            mobs = new Dictionary<int, Mob>();
        }

        public void OnChunkColliderEnable(bool enable)
        {
            if (chunkMobs == null)
                return;
            for (int i = 0; i < chunkMobs.Count; i++)
            {
                // MobInstanceData as shown has no GetHashCode override, so keys follow the data
                // object and not its field values; only mobs already spawned are told.
                if (mobs.ContainsKey(chunkMobs[i].GetHashCode()))
                {
                    mobs[chunkMobs[i].GetHashCode()].OnChunkColliderEnable(enable);
                }
            }
        }

        public void UpdateMobs(ChunkData data, int lod)
        {
            if (chunkMobs == null)
            {
                chunkMobs = dto.mobProvider.GetOrCreateMobsForData(index, data.colors, dto.dataSize);
            }
            coroutineProvider.StartCoroutine(UpdateMobsCoroutine(data, lod));
        }

        public void UpdateMobs(int lod)
        {
            coroutineProvider.StartCoroutine(UpdateMobLod(lod));
        }
        
        public IEnumerator UpdateMobsCoroutine(ChunkData data, int lod)
        {
            if (chunkMobs == null)
            {
                yield break;
            }
            for (int i = 0; i < chunkMobs.Count; i++)
            {
                // Above level 3 no mob is created, activated or moved; only existing ones change
                // level.
                if (lod > 3)
                {
                    if (mobs.ContainsKey(chunkMobs[i].GetHashCode()))
                    {
                        mobs[chunkMobs[i].GetHashCode()].LoadLod(lod);
                    }
                }
                else
                {
                    if (!mobs.ContainsKey(chunkMobs[i].GetHashCode()))
                    {
                        CreateMob(chunkMobs[i], lod);
                    }
                    mobs[chunkMobs[i].GetHashCode()].gameObject.SetActive(true);
                    mobs[chunkMobs[i].GetHashCode()].LoadLod(lod);
                    PlaceMob(mobs[chunkMobs[i].GetHashCode()], data.points, 
                        chunkMobs[i].placePosition, chunkMobs[i].positionOffset);
                    // Waiting after each spawned mob spreads creation and placement over frames.
                    yield return new WaitForEndOfFrame();
                }
            }
        }

        public IEnumerator UpdateMobLod(int lod)
        {
            if (chunkMobs == null)
            {
                yield break;
            }

            for (int i = 0; i < chunkMobs.Count; i++)
            {
                // The null test uses Unity's object comparison, so destroyed mobs are skipped, but
                // the wait still happens once per entry.
                if (mobs.ContainsKey(chunkMobs[i].GetHashCode()) && mobs[chunkMobs[i].GetHashCode()] != null)
                {
                    mobs[chunkMobs[i].GetHashCode()].LoadLod(lod);
                }
                yield return new WaitForEndOfFrame();
            }
        }

        public void RegisterMobToChunk(GameObject spawnedMob)
        {
            var m = spawnedMob.GetComponent<Mob>();
            mobs.AddOrReplace(m.runtimeData.GetHashCode(), m);
            // Before the list is first fetched, the new data exists only in the dictionary.
            if (chunkMobs != null)
            {
                chunkMobs.Add(m.runtimeData);
            }
            m.LoadLod(chunk.currentLodNumber);
        }

        public void UnregisterMobFromChunk(GameObject spawnedMob)
        {
            var m = spawnedMob.GetComponent<Mob>();
            mobs.Remove(m.runtimeData.GetHashCode());
            if (chunkMobs != null)
            {
                chunkMobs.Remove(m.runtimeData);
            }
        }

        private Mob CreateMob(MobInstanceData data, int lod)
        {
            var obj = dto.mobSpawner.GetMobToPlace(data.prefabID);
            obj.Init(data, lod, index);
            mobs[data.GetHashCode()] = obj;
            return obj;
        }

        public void PlaceMob(Mob obj, float[,] values, Vector2 placePos, Vector3 offset)
        {
            Vector2 hitPoint;
            Vector3 hitPosition;
            // A mob that may not change parent is neither reparented nor placed.
            if (obj.CanChangeParent())
            {
                obj.gameObject.transform.SetParent(coroutineProvider.transform);
            }
            else
            {
                return;
            }

            chunk.GetPositionsFromGrid(values.GetLength(0), placePos, out hitPoint, out hitPosition);
            var plane = chunk.GetTriangleHit(values, hitPoint);
            float dist = 0;
            // The Raycast result is ignored and the upward distance is used directly as Y. Unity
            // reports a negative distance for a plane below the start and zero for a parallel ray.
            plane.Raycast(new Ray(hitPosition, Vector3.up), out dist);
            obj.Place(hitPosition.WithY(dist), false);

        }
    }
}
