/*
 * Places xCells × yCells points at whole multiples of an integer step, filling one column at a
 * time (i is the outer loop). The step truncates, so width 10 with 4 cells gives step 2 and x
 * values 0, 2, 4, 6, and the points stay short of the far edge.
 */
using UnityEngine;

namespace WorldGenerator.PointsGenerators
{
    /// <summary>
    /// Generates points on a grid
    /// </summary>
    public class GridPointsGenerator : PointsGenerator
    {
        public int xCells = 4;
        public int yCells = 4;

        public override Vector2i[] Generate(int width, int height, RandomNumbers.RandomNumbersGenerator random)
        {
            Vector2i[] points = new Vector2i[xCells * yCells];
            var stepX = width / xCells;
            var stepY = height / yCells;
            int counter = 0;
            for(int i = 0; i < xCells; i++)
            {
                for(int j = 0; j < yCells; j++)
                {
                    points[counter++] = new Vector2i(Mathf.FloorToInt(i*stepX), Mathf.FloorToInt(j*stepY));
                }
            }

            return points;

        }
    }
}
