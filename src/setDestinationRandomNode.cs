/*
 * Sends the mob to a random point at a random distance from where it stands now, in any direction
 * including up and down. It reports SUCCESS only when the navigator accepts the point.
 */
using Common.BehaviourTrees;
using Mobs;
using UnityEngine;

public class SetDestinationRandomNode : MobNode
{
    private float minDestinationDistance, maxDestinationDistance;

    public SetDestinationRandomNode(Mob mob,
            float minDestinationDistance = 0, float maxDestinationDistance = 10) : base(mob)
    {
        this.minDestinationDistance = minDestinationDistance;
        this.maxDestinationDistance = maxDestinationDistance;
    }

    public override void Update()
    {
        // With float arguments, Random.Range can return either bound.
        float dist = Random.Range(this.minDestinationDistance, this.maxDestinationDistance);
        var success = this.mob.navigator.SetDestination(this.mob.transform.position + Random.insideUnitSphere.normalized * dist);
        status = success ? Status.SUCCESS : Status.FAILURE;
    }
}
