/*
 * Base for mob sources: Init stores the data keeper and supervisor for subclasses, and both
 * lookups return a new empty list unless overridden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mobs
{
    public abstract class MobDataProvider
    {
        protected MobDataKeeper dataKeeper;
        protected MobsSupervisor supervisor;

        public virtual void Init(MobDataKeeper dataKeeper, MobsSupervisor supervisor)
        {
            this.dataKeeper = dataKeeper;
            this.supervisor = supervisor;
        }

        public virtual List<MobInstanceData> GetMobsForIndex(ChunkIndex index)
        {
            return new List<MobInstanceData>();
        }

        /// <summary>
        /// MobGenerator calls this once per chunk, passing the chunk's color grid and data size,
        /// and keeps the list it returns.
        /// </summary>
        public virtual List<MobInstanceData> GetOrCreateMobsForData(
            ChunkIndex index, 
            Color[,] biomData,
            int sizeReal)
        {
            return new List<MobInstanceData>();
        }
    }
}
