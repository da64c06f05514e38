/*
 * Sets corner elevations by a shortest-path relaxation that starts from border corners at zero and
 * spreads through neighbor links with costs that depend on corner type. A corner is queued again
 * whenever it receives a lower value, so it may be processed several times. Corners unreachable
 * from the border stay at positive infinity.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldGenerator.MapAssigners
{
    /// <summary>
    /// Assigns elevation to all the points in the world. Elevation is taken by the closest distance 
    /// value from border tiles in the sector.
    /// </summary>
    public class ElevationByDistanceMapAssigner : MapAssigner
    {
        public override void Assign(Sector sector)
        {
            var queue = new Queue<Corner>();

            foreach (var corner in sector.corners)
            {
                if(corner.border)
                {
                    corner.elevation = 0f;
                    queue.Enqueue(corner);
                }
                else
                {
                    corner.elevation = float.PositiveInfinity;
                }
            }

            while(queue.Count > 0)
            {
                var corner = queue.Dequeue();
                foreach(var neighbor in corner.neighbors)
                {
                    // From a corner at 1.0, a land neighbor is offered 2.01 and a lake neighbor
                    // 1.21. Beach and ocean neighbors get fixed values regardless of distance.
                    float newElevation = 0.01f + corner.elevation;
                    if(neighbor.type == CornerType.BEACH)
                    {
                        newElevation = sector.normalizedWaterHeight;
                    }
                    else if(neighbor.type == CornerType.OCEAN)
                    {
                        newElevation = 0f;
                    }
                    else if (neighbor.type == CornerType.LAKE)
                    {
                        newElevation += 0.2f;
                    }
                    else
                    {
                        newElevation += 1f;
                    }
                    // The strict less-than lets the loop end once no neighbor can be lowered.
                    if(newElevation < neighbor.elevation)
                    {
                        neighbor.elevation = newElevation;
                        queue.Enqueue(neighbor);
                    }
                }
            }
        }
    }
}
