using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WorldGenerator.MapAssigners
{
    /// <summary>
    /// Spreads the moisture of the corners that are not ocean evenly over [0, 1] by their order of
    /// moisture, then puts every corner's moisture through the redistribution function.
    /// </summary>
    public class MoistureRedistributionMapAssigner : MapAssigner
    {
        public Func<float, float> moistureRedistribution = value => value;

        public override void Assign(Sector sector)
        {
            List<Corner> notOcean = sector.corners
                .Where(corner => corner.type != CornerType.OCEAN)
                .OrderBy(corner => corner.moisture)
                .ToList();

            var normalized = new Dictionary<Corner, float>();
            int rank = 0;
            for (int i = 0; i < notOcean.Count; i++)
            {
                // equal moisture shares the same place in the order
                if (i > 0 && notOcean[i].moisture > notOcean[i - 1].moisture)
                {
                    rank = i;
                }

                normalized[notOcean[i]] = notOcean.Count > 1 ? (float)rank / (notOcean.Count - 1) : 0f;
            }

            foreach (var corner in sector.corners)
            {
                float value = corner.type == CornerType.OCEAN ? corner.moisture : normalized[corner];
                corner.moisture = Mathf.Clamp01(moistureRedistribution(value));
            }
        }
    }
}
