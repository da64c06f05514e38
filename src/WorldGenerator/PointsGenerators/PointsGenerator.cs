/*
 * Base for strategies that produce site positions for a map of a given size.
 */
using RandomNumbers;
using UnityEngine;

namespace WorldGenerator.PointsGenerators
{
    public abstract class PointsGenerator
    {
        public abstract Vector2i[] Generate(int width, int height, RandomNumbersGenerator random);
    }
    
}
