using System;
using System.Collections.Generic;

namespace WorldGenerator
{
    /// <summary>
    /// The districts of a sector, kept in its asset: one per land polygon, numbered from 0.
    /// </summary>
    [Serializable]
    public class SimpleSector
    {
        public List<SimplePolygon> polygons = new List<SimplePolygon>();

        public SimpleSector()
        {
        }

        public SimpleSector(Sector sector)
        {
            foreach (var polygon in sector.polygons)
            {
                if (polygon.land)
                {
                    polygons.Add(new SimplePolygon(polygons.Count, polygon));
                }
            }
        }

        /// <summary>
        /// Prepares the districts for use after loading.
        /// </summary>
        public void InitPolygons()
        {
            foreach (var polygon in polygons)
            {
                polygon.Init();
            }
        }
    }
}
