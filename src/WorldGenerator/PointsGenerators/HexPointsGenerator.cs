/*
 * Lays sites on a staggered grid of xCells columns and xCells-1 rows. The spacing comes from
 * integer division of the map size, each odd column is shifted by half a row, and the remainder of
 * each division is added to every point as an offset.
 */
using System.Collections.Generic;
using HybridMultifractal;
using RandomNumbers;
using UnityEngine;

namespace WorldGenerator.PointsGenerators
{
    public class HexPointsGenerator : PointsGenerator
    {
        public int xCells = 4;
        public override Vector2i[] Generate(int width, int height, RandomNumbersGenerator random)
        {
            int yCells = xCells - 1;
            // For a 64x64 map with xCells 4: yCells is 3, the offsets are 0 and 1, and the spacing
            // is 16 and 21. Columns sit at x 0, 16, 32 and 48, even columns at y 1, 22 and 43, and
            // odd columns at y 11, 32 and 53.
            int xOffset = width - (width / xCells) * xCells;
            int yOffset = height - (height / yCells) * yCells;
            List<Vector2i> points = new List<Vector2i>(xCells * yCells);
            int xBetweenPointsDistance = width / xCells;
            int yBetweenPointsDistance = height / yCells;
            for (int x = 0; x < xCells; x++)
            {
                for (int y = 0; y < yCells; y++)
                {
                    float yCell = (x % 2 == 0 ? y : y + 0.5f);
                    points.Add(new Vector2i(xOffset + Mathf.FloorToInt(x * xBetweenPointsDistance), yOffset + Mathf.FloorToInt(yCell * yBetweenPointsDistance)));
                }
            }

            return points.ToArray();
        }
    }
}
