/*
 * Asset that pairs one structure type with the weight ProbabilityByType adds to its running sums.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ProbabilityByTypeElement", menuName = "World/Generation/ProbabilityByTypeElement", order = 1)]
public class ProbabilityByTypeElement : ScriptableObject
{
    public Structures.Type structureType;
    public float probability;
    
}
