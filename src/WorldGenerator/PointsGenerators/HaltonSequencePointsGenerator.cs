/*
 * Places howManyPoints sites taken from a HaltonSequence. Each vector's two components are scaled
 * by width-1 and height-1 and rounded with Mathf.RoundToInt, so on a 64-wide map a component of
 * 0.5 gives x = round(31.5) = 32.
 */
using RandomNumbers;
using UnityEngine;

namespace WorldGenerator.PointsGenerators
{
    public class HaltonSequencePointsGenerator : PointsGenerator
    {
        public int howManyPoints = 100;
        
        public override Vector2i[] Generate(int width, int height, RandomNumbersGenerator random)
        {
            Vector2i[] sites = new Vector2i[howManyPoints];
            HaltonSequence haltonSequence = new HaltonSequence(2);
            for (int i = 0; i < howManyPoints; i++) {
                var nextVector = haltonSequence.nextVector();
                sites[i] = new Vector2i(
                    Mathf.RoundToInt(nextVector[0] * (width - 1)), 
                    Mathf.RoundToInt(nextVector[1] * (height - 1)));
            }
            return sites;
        }
    }
}
