using UnityEngine;
using WorldGenerator;
using Common.Utils;

namespace WorldGenerator.MapAssigners
{
    [System.Serializable]
    public class RiversBasedOnDownslopesMapAssignerConfig
    {
        //How many random rivers to create
        public IMinMax randomRivers = new IMinMax { min = 5, max = 15 };
        //From where rivers start in the corner
        public MinMax riverStartElevation = new MinMax { min = 0.3f, max = 0.9f };
    }

    /// <summary>
    /// Connects random points with downslope corners to create rivers. Rivers can flow to lakes.
    /// </summary>
    public class RiversBasedOnDownslopesMapAssigner : MapAssigner
    {
        public RiversBasedOnDownslopesMapAssignerConfig config
            = new RiversBasedOnDownslopesMapAssignerConfig();


        const int maxTries = 50;

        public override void Assign(Sector sector)
        {
            int howManyRivers = random.Range(config.randomRivers.min, config.randomRivers.max);
            for (int i = 0; i < howManyRivers; i++)
            {
                int tries = 0;
                Corner corner = null;
                bool condition = false;
                do
                {
                    corner = sector.corners[random.Range(0, sector.corners.Length)];
                    condition = corner.type == CornerType.LAND &&
                        corner.elevation > config.riverStartElevation.min &&
                        corner.elevation < config.riverStartElevation.max;
                    if (condition)
                        break;
                }
                while (tries++ < maxTries);

                if (!condition)
                {
                    Debug.Log($"Couldn't find proper place for a river in {maxTries} tries!");
                    continue;
                }

                tries = 0;

                while (corner != null && corner.type != CornerType.RIVER && tries++ < maxTries)
                {
                    bool oldCornerIsLake = corner.type == CornerType.LAKE;

                    corner.type = CornerType.RIVER;

                    //set the edge to a river edge, if it exists and isn't a beach edge
                    if (corner.downslope != null)
                    {
                        var edge = sector.LookupEdgeFromCorner(corner, corner.downslope);
                        bool newCornerIsLake = corner.downslope.type == CornerType.LAKE;
                        if (edge.type != EdgeType.BEACH)
                        {
                            //make sure that we don't set an edge to a river edge when we're just going to move
                            //the river through a lake
                            if (!oldCornerIsLake || !newCornerIsLake)
                                edge.type = EdgeType.RIVER;
                        }
                    }

                    corner = corner.downslope;
                }
            }
        }
    }
}
