using WorldGenerator;
using UnityEngine;

namespace WorldGenerator.MapAssigners
{
    /// <summary>
    /// Assigns viable downslopes for every corner in the sector (except ocean corners). 
    /// Corner-Downslopes paths are the pathways rivers are created in.
    /// </summary>
    public class CornerDownslopesAssigner : MapAssigner
    {
        public override void Assign(Sector sector)
        {
            foreach (var corner in sector.corners)
            {
                corner.downslope = null;
                if (corner.type != CornerType.OCEAN && corner.type != CornerType.BEACH)
                {
                    foreach (var neighbor in corner.neighbors)
                    {
                        if (corner.downslope == null)
                        {
                            corner.downslope = neighbor;
                        }
                        else if (neighbor.elevation < corner.downslope.elevation)
                        {
                            corner.downslope = neighbor;
                        }   
                    }
                }
            }

        }
    }
}
