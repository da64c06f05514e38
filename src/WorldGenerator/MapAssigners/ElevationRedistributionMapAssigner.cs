using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WorldGenerator.MapAssigners
{
    /// <summary>
    /// Turns the distance based elevation into [0, 1]: ocean corners get 0, beach corners the
    /// water height, and the other corners share the rest evenly by their order of elevation.
    /// Each value then goes through the redistribution function.
    /// </summary>
    public class ElevationRedistributionMapAssigner : MapAssigner
    {
        public Func<float, float> elevationRedistribution = value => value;

        public override void Assign(Sector sector)
        {
            float waterHeight = sector.normalizedWaterHeight;
            List<Corner> inland = sector.corners
                .Where(corner => corner.type != CornerType.OCEAN && corner.type != CornerType.BEACH)
                .OrderBy(corner => corner.elevation)
                .ToList();

            var normalized = new Dictionary<Corner, float>();
            int rank = 0;
            for (int i = 0; i < inland.Count; i++)
            {
                // equal elevations share the same place in the order
                if (i > 0 && inland[i].elevation > inland[i - 1].elevation)
                {
                    rank = i;
                }

                normalized[inland[i]] = waterHeight + (1f - waterHeight) * (rank + 1) / inland.Count;
            }

            foreach (var corner in sector.corners)
            {
                float value;
                if (corner.type == CornerType.OCEAN)
                {
                    value = 0f;
                }
                else if (corner.type == CornerType.BEACH)
                {
                    value = waterHeight;
                }
                else
                {
                    value = normalized[corner];
                }

                corner.elevation = Mathf.Clamp01(elevationRedistribution(value));
            }
        }
    }
}
