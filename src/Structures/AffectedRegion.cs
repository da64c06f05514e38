/*
 * Pairs a structure instance with the rectangle it affects, plus flags for whether its height was
 * set and whether it was used; the height is cached locally and mirrored onto the instance.
 */
using WorldGenerator;
using UnityEngine;

namespace Structures
{
    public class AffectedRegion
    {
        public StructureInstanceData instance;
        private float? _posY;
        public bool wasPosSet;
        public Rect region;
        public bool used;
        /// <summary>
        /// The first read copies yPosition from the instance. Writes go to both the cache and the
        /// instance and set wasPosSet. Reading with no instance and no earlier write throws
        /// InvalidOperationException from the empty nullable.
        /// </summary>
        public float posY
        {
            get
            {
                if (_posY == null && instance != null)
                    _posY = instance.yPosition;
                return _posY.Value;
            }
            set
            {
                if (instance != null)
                    instance.yPosition = value;
                _posY = value;
                wasPosSet = true;
            }
        }

        public AffectedRegion(StructureInstanceData instance, Rect region)
        {
            this.instance = instance;
            this.region = region;
        }

        public override string ToString()
        {
            string name = "noname";
            if (instance != null)
            {
                name = instance.prefabID;
            }
            return string.Format("[AffectedRegion: struct:{0} rect:w{1}h{2}]", name, region.width, region.height);
        }
    }
}
