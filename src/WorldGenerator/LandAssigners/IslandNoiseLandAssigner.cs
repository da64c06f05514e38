using UnityEngine;
using WorldGenerator;

namespace WorldGenerator.LandAssigners
{
    /// <summary>
    /// Assigns a circular land shape on a sector, randomized by perlin noise.
    /// </summary>
    public class IslandNoiseLandAssigner : LandAssigner
    {
        //when distance is more than this - another polygon is an ocean
        public float islandAnchor = 0.2f;
        //perlin scale
        public float perlinScale = 500f;
        
        public override void Assign(Sector sector)
        {
            foreach (var polygon in sector.polygons)
            {
                float nx = 2 * (polygon.position.x * 1.0f / sectorWidth) - 1;
                float ny = 2 * (polygon.position.y * 1.0f / sectorHeight) - 1;

                float distance = (1 / 2.0f) * (Mathf.Max(Mathf.Abs(nx), Mathf.Abs(ny)) + new Vector2(nx, ny).magnitude);

                float nn = noise.Evaluate((nx+1) * perlinScale, (ny+1) * perlinScale);

                if (nn * distance * distance < islandAnchor)
                {
                    polygon.land = true;
                }
                else
                {
                    polygon.land = false;
                }
            }
        }
    }
}
