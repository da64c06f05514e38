/*
 * Picks a structure type at random, weighted by the probabilities in a list of element assets. The
 * first GetRandom call turns the list into a type-to-probability map and a map of running sums,
 * and later calls reuse both.
 */
using System.Collections.Generic;
using RandomNumbers;
using UnityEngine;

[CreateAssetMenu(fileName = "ProbabilityByType", menuName = "World/Generation/ProbabilityByType", order = 1)]
public class ProbabilityByType : ScriptableObject
{
    public List<ProbabilityByTypeElement> probabilities;
    public Dictionary<Structures.Type, float> typeToFloat;
    private Dictionary<Structures.Type,float> sumsToRandom;

    public Structures.Type GetRandom(RandomNumbersGenerator random)
    {
        if (typeToFloat == null)
        {
            typeToFloat = new Dictionary<Structures.Type, float>();
            sumsToRandom = new Dictionary<Structures.Type, float>();
            foreach (var probabilityByTypeElement in probabilities)
            {
                // Each structure type may appear only once in the list, because Dictionary.Add
                // throws on a duplicate key.
                typeToFloat.Add(probabilityByTypeElement.structureType, probabilityByTypeElement.probability);
            }

            float sum = 0;
            foreach (var entry in typeToFloat)
            {
                sum += entry.Value;
                sumsToRandom.Add(entry.Key, sum);
            }
        }
   

        // The first running sum above the pick wins. With weights A=0.2 and B=0.5 the sums are 0.2
        // and 0.7, so a pick of 0.5 returns B and a pick of 0.8 falls through to NONE.
        float pick = random.Range(0.0f, 1.0f);
        foreach (var sumToRandom in sumsToRandom)
        {
            if (sumToRandom.Value > pick)
            {
                return sumToRandom.Key;
            }
        }

        return Structures.Type.NONE;
    }
}
