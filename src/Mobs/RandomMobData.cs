/*
 * Scatters creatures over a chunk and saves them. A random count of spots is picked inside the
 * chunk, and each spot's biome pixel decides which mob the supervisor offers, within a per-name
 * limit. Names that spawned often enough may then be gathered into a herd around one randomly
 * chosen member. The final list is saved through dataKeeper and returned; a chunk that has kept
 * mobs gets them back instead.
 */
using System.Collections.Generic;
using UnityEngine;
using WorldGenerator;
using Common.Utils;
namespace Mobs {
    public class RandomMobData : MobDataProvider {

        public int randMin, randMax;

        public override void Init(MobDataKeeper dataKeeper, MobsSupervisor supervisor) {
            base.Init(dataKeeper, supervisor);
        }

        public override List<MobInstanceData> GetOrCreateMobsForData(ChunkIndex index, Color[,] biomData, int sizeReal) {
            List<MobInstanceData> mobslist = GetMobsForIndex(index);

            // A chunk whose mobs are kept gets them back (no mobs at all is kept too); another gets
            // a new random set.
            if (!dataKeeper.ContainsIndex(index)) {
                Dictionary<string, int> mobCount = RandomizeMobs(mobslist, biomData, sizeReal);
                GroupMobs(mobslist, mobCount, sizeReal);
            }

            dataKeeper.SaveMobsForIndex(mobslist, index, false);
            return mobslist;
        }

        public override List<MobInstanceData> GetMobsForIndex(ChunkIndex index) {
            return dataKeeper.LoadMobsForIndex(index);
        }

        private Dictionary<string, int> RandomizeMobs(List<MobInstanceData> list, Color[,] biomData, int sizeReal) {
            // Converts chunk units to biome pixels: a 64-pixel map over a chunk with sizeReal 32
            // gives 2, so the spot (10.3, 5.6) becomes (20.6, 11.2) before Vector2i.RoundVec2.
            float divider = (float)biomData.GetLength(0) / sizeReal;
            // The integer overload excludes randMax, so the count runs from randMin to randMax -
            // 1.
            int count = UnityEngine.Random.Range(randMin, randMax);
            Dictionary<string, int> countDictionary = new Dictionary<string, int>();
            for (int i = 0; i < count; i++) {
                Vector2 spot = new Vector2(Random.Range(0f, sizeReal - 2), Random.Range(0f, sizeReal - 2));
                Vector2i biomPosition = Vector2i.RoundVec2(spot * divider);

                // Both axes are clamped with the first dimension's length, so rounding past the
                // edge reads the last row or column.
                PixelColorsProvider.PixelType pType = PixelColorsProvider.ColorToPixelType(biomData[Mathf.Min(biomData.GetLength(0) - 1, biomPosition.x), Mathf.Min(biomData.GetLength(0) - 1, biomPosition.y)]);
                MobInfo mob = supervisor.GetRandomMob(pType);
                if (mob != null) {
                    // A name is skipped only once its count already exceeds limitPerChunk: with a
                    // limit of 3 the fourth is still added and the fifth is skipped.
                    if (countDictionary.ContainsKey(mob.mobName) && countDictionary[mob.mobName] > mob.limitPerChunk) {
                        continue;
                    }
                    list.Add(new MobInstanceData(mob.mobName, spot, Vector3.zero, 0, pType));
                    countDictionary.AddToValueOrCreate(mob.mobName, 1);
                }
            }
            return countDictionary;
        }

        /// <summary>
        /// Only names that actually spawned are considered, because the keys come from
        /// RandomizeMobs.
        /// </summary>
        private void GroupMobs(List<MobInstanceData> list, Dictionary<string, int> countDictionary, int sizeReal) {
            foreach (string key in countDictionary.Keys) {
                MobInfo info = supervisor.GetInfoByName(key);
                if (countDictionary[key] >= info.minimalGroupSize) {
                    float roll = Random.Range(0.0f, 1f);
                    // The float Range includes 1, so a groupingProbability of 1 always groups.
                    if (info.groupingProbability >= roll) {
                        // Matches by the MobInfo reference returned for each instance, not by
                        // name.
                        List<MobInstanceData> filtered = list.FindAll(x => x.ProvideInfo() == info);
                        MobInstanceData newCenter = filtered.GetRandomItem();
                        filtered.Remove(newCenter);
                        // The prefab's bounds set the spacing, so members stand just outside each
                        // other's size.
                        Bounds bounds = RenderersBounds.MaximumBounds(newCenter.ProvideInfo().prefab);
                        List<Vector2> positions = GetHerdPositions(newCenter.placePosition, filtered.Count, bounds.size, sizeReal);
                        for (int i = 0; i < filtered.Count; i++) {
                            filtered[i].placePosition = positions[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each member is placed diagonally from the current center, at a distance of the largest
        /// bounds axis plus 0.2 to 0.5. With an axis of 1.5 that is 1.7 to 2.0. The center then
        /// becomes a random earlier placement, so the herd grows as a loose chain rather than a
        /// ring.
        /// </summary>
        private List<Vector2> GetHerdPositions(Vector2 herdCenter, int herdSize, Vector3 boundsSize, int sizeReal) {
            List<Vector2> positions = new List<Vector2>(herdSize);
            float boundsBiggestAxis = boundsSize.BiggestAxis();

            Vector2 center = herdCenter;
            for (int i = 0; i < herdSize; i++) {
                float distance = UnityEngine.Random.Range(boundsBiggestAxis + 0.2f, boundsBiggestAxis + 0.5f);
                // Clamped to the same 0 to sizeReal - 2 range used for the spawn spots.
                Vector2 newPosition = new Vector2(Mathf.Clamp(center.x + RandomSign() * distance, 0, sizeReal - 2), Mathf.Clamp(center.y + RandomSign() * distance, 0, sizeReal - 2));

                positions.Add(newPosition);
                center = positions.GetRandomItem();
            }
            return positions;
        }

        private int RandomSign() {
            // Range returns 0 to 99, so 49 of 100 values give +1 and 51 give -1.
            return UnityEngine.Random.Range(0, 100) > 50 ? 1 : -1;
        }
    }
}
