/*
 * Keeps each chunk's mob list in memory and mirrors it to one JSON file per chunk under the
 * persistent data folder, named after the current world and the chunk index. The constructor reads
 * every existing file of that world, so WorldSupervisor.instance must already be set. Saving a
 * chunk replaces its list, marks it dirty and then writes every dirty chunk, leaving unchanged
 * chunks untouched on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Mobs
{
    public class MobDataKeeper
    {
        private Dictionary<ChunkIndex, List<MobInstanceData>> _loadedData;
        private Dictionary<ChunkIndex, bool> dirty;

        public MobDataKeeper()
        {
            _loadedData = new Dictionary<ChunkIndex, List<MobInstanceData>>();
            dirty = new Dictionary<ChunkIndex, bool>();
            LoadFromFile();
        }

        private List<MobInstanceData> GetIndexMobs(ChunkIndex chunkIndex)
        {
            // An unknown chunk yields a fresh list that is not stored, so changes to it are kept
            // only if passed back through SaveMobsForIndex.
            if (_loadedData.ContainsKey(chunkIndex))
            {
                return _loadedData[chunkIndex];
            }
            return new List<MobInstanceData>();
        }

        private void SetIndexMobs(List<MobInstanceData> mobs, ChunkIndex index, bool append = false)
        {
            // Appending adds the stored mobs into the caller's own list, which then becomes the
            // stored list.
            if (append)
            {
                mobs.AddRange(LoadMobsForIndex(index));
            }
            dirty[index] = true;
            _loadedData[index] = mobs;
        }

        public void SaveMobsForIndex(List<MobInstanceData> mobs, ChunkIndex index, bool append = false)
        {
            SetIndexMobs(mobs, index, append);
            SaveToFile();
        }

        /// <summary>
        /// Whether the chunk's mobs are kept, from this run or from its file.
        /// </summary>
        public bool ContainsIndex(ChunkIndex index)
        {
            return _loadedData.ContainsKey(index);
        }

        public List<MobInstanceData> LoadMobsForIndex(ChunkIndex index)
        {

            return GetIndexMobs(index);
        }

        public string GetMobsFolder()
        {
            return string.Format("{0}/Mobs", Application.persistentDataPath);
        }

        private void CheckAndCreateFolder()
        {
            if (!Directory.Exists(GetMobsFolder()))
            {
                Directory.CreateDirectory(GetMobsFolder());
            }
        }

        public string GetFilePath(ChunkIndex index)
        {
            // The chunk index is written through its string form, and LoadFromFile's search
            // pattern has to keep matching this name.
            return string.Format("{0}/{1}_mobs_{2}.json", GetMobsFolder(), WorldSupervisor.instance.worldName, index);
        }

        /// <summary>
        /// Reads the mobs of every chunk of this world that has a file, so a chunk keeps the
        /// mobs it had when the world was played last.
        /// </summary>
        public void LoadFromFile()
        {
            if (!Directory.Exists(GetMobsFolder()))
            {
                return;
            }

            string pattern = string.Format("{0}_mobs_*.json", WorldSupervisor.instance.worldName);
            foreach (string path in Directory.GetFiles(GetMobsFolder(), pattern))
            {
                var saved = JsonUtility.FromJson<SavedChunkMobs>(File.ReadAllText(path));
                // The key comes from the index saved inside the file, not from the file name. A
                // chunk already in memory keeps its list, and a missing list loads as empty.
                if (saved != null && saved.index != null && !_loadedData.ContainsKey(saved.index))
                {
                    _loadedData[saved.index] = saved.mobs ?? new List<MobInstanceData>();
                }
            }
        }

        /// <summary>
        /// Writes the mobs of each chunk changed since the last write to the chunk's file.
        /// </summary>
        public void SaveToFile()
        {
            CheckAndCreateFolder();
            // Iterates a copy of the keys because the loop writes dirty flags back, which would
            // invalidate an enumerator over the dictionary itself.
            foreach (var index in new List<ChunkIndex>(dirty.Keys))
            {
                if (!dirty[index])
                {
                    continue;
                }

                var saved = new SavedChunkMobs();
                saved.index = index;
                saved.mobs = _loadedData[index];
                string path = GetFilePath(index);
                // Writing to a temporary file and then moving it over the target means an
                // interrupted write leaves the previous file in place.
                File.WriteAllText(path + ".tmp", JsonUtility.ToJson(saved));
                File.Move(path + ".tmp", path, true);
                dirty[index] = false;
            }
        }

        /// <summary>
        /// The content of a chunk's file.
        /// </summary>
        [Serializable]
        private class SavedChunkMobs
        {
            public ChunkIndex index;
            public List<MobInstanceData> mobs;
        }
    }
}
