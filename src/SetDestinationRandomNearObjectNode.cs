/*
 * Picks a random point at a random distance between the minimum and maximum from a fixed target
 * position, then sends the mob there.
 */
using UnityEngine;

using Common.BehaviourTrees;
using Mobs;

public class SetDestinationRandomNearObjectNode : MobNode
{
    private float minDestinationDistance, maxDestinationDistance;

    /// <summary>
    /// Vector3 is a value type, so the position is fixed at construction and later moves of its
    /// source are not followed.
    /// </summary>
    private Vector3 target;

    public SetDestinationRandomNearObjectNode(Mob mob, Vector3 target,
            float minDestinationDistance = 0, float maxDestinationDistance = 20) : base(mob)
    {
        this.minDestinationDistance = minDestinationDistance;
        this.maxDestinationDistance = maxDestinationDistance;
        this.target = target;
    }

    public override void Update()
    {
        float dist = Random.Range(this.minDestinationDistance, this.maxDestinationDistance);
        // The direction comes from a random unit vector, so the point may lie above or below the
        // target as well as beside it.
        Vector3 destination = target + Random.insideUnitSphere.normalized * dist;
        this.mob.navigator.SetDestination(destination);
        // Reports SUCCESS even when the navigator rejects the destination.
        status = Status.SUCCESS;
    }
}
