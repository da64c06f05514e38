/*
 * Places howManyPoints sites, each coordinate drawn from the generator with random.Range(0, width)
 * and random.Range(0, height). No check stops two sites from repeating.
 */
using RandomNumbers;
using UnityEngine;

namespace WorldGenerator.PointsGenerators
{
    public class RandomPointsGenerator : PointsGenerator
    {
        public int howManyPoints = 300;
        public override Vector2i[] Generate(int width, int height, RandomNumbersGenerator random)
        {
            Vector2i[] sites = new Vector2i[howManyPoints];
            for (int i = 0; i < howManyPoints; i++)
            {
                sites[i] = new Vector2i(random.Range(0, width), random.Range(0, height));
            }
            return sites;
        }
    }
}
