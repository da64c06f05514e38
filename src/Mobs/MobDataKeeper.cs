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
        private Dictionary<ChunkIndex, bool> dirt;

        public MobDataKeeper()
        {
            _loadedData = new Dictionary<ChunkIndex, List<MobInstanceData>>();
            dirt = new Dictionary<ChunkIndex, bool>();
        }

        private List<MobInstanceData> GetIndexMobs(ChunkIndex chunkIndex)
        {
            if (_loadedData.ContainsKey(chunkIndex))
            {
                return _loadedData[chunkIndex];
            }
            return new List<MobInstanceData>();
        }

        private void SetIndexMobs(List<MobInstanceData> mobs, ChunkIndex index, bool append = false)
        {
            if (append)
            {
                mobs.AddRange(LoadMobsForIndex(index));
            }
            dirt[index] = true;
            _loadedData[index] = mobs;
        }

        public void SaveMobsForIndex(List<MobInstanceData> mobs, ChunkIndex index, bool append = false)
        {
            SetIndexMobs(mobs, index, append);
            SaveToFile();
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
            return string.Format("{0}/{1}_mobs_{2}.json", GetMobsFolder(), WorldSupervisor.instance.worldName, index);
        }

        public void LoadFromFile()
        {
        }

        public void SaveToFile()
        {
        }
    }
}
