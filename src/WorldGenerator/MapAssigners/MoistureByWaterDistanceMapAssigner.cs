using System.Collections.Generic;
using WorldGenerator;

namespace WorldGenerator.MapAssigners
{
    [System.Serializable]
    public class MoistureByWaterDistanceMapAssignerConfig
    {
        public float startRiverMoisture = 0.5f;
        public float oceanMoisture = 0.4f;
        public float startLakeMoisture = 1f;
        public float decreaseMoistureByPolygonMultiplier = 0.5f;
    }

    /// <summary>
    /// Assigns moisture to all the points in the world. Moisture is taken by the closest distance from 
    /// water source and slowly dies as it gets farther away.
    /// </summary>
    public class MoistureByWaterDistanceMapAssigner : MapAssigner
    {
        public MoistureByWaterDistanceMapAssignerConfig config 
            = new MoistureByWaterDistanceMapAssignerConfig();

        public override void Assign(Sector sector)
        {
            var queue = new Queue<Corner>();

            foreach(var corner in sector.corners)
            {
                if(corner.type == CornerType.RIVER)
                {
                    corner.moisture = config.startRiverMoisture;
                    queue.Enqueue(corner);
                }
                else if(corner.type == CornerType.LAKE)
                {
                    corner.moisture = config.startLakeMoisture;
                    queue.Enqueue(corner);
                }
                else
                {
                    corner.moisture = 0f;
                }
            }
            
            while(queue.Count > 0)
            {
                var corner = queue.Dequeue();
                foreach(var neighbor in corner.neighbors)
                {
                    float newMoisture = 0.0f;
                    newMoisture = corner.moisture * config.decreaseMoistureByPolygonMultiplier;
                    if(neighbor.moisture < newMoisture)
                    {
                        neighbor.moisture = newMoisture;
                        queue.Enqueue(neighbor);
                    }
                }
            }

            //loop through all the corners with ocean type and assign set moisture to them
            foreach (var corner in sector.corners)
            {
                if (corner.type == CornerType.OCEAN)
                {
                    corner.moisture = config.oceanMoisture;
                }
            }
        }
    }
}
