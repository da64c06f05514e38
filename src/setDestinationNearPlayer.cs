/*
 * Sends the mob toward the player graphic's position, offset by distanceFromPlayer on each axis.
 * The status reflects whether the navigator accepted the destination.
 */
using Common.BehaviourTrees;
using UnityEngine;

using Mobs;

public class SetDestinationNearPlayer : MobNode
{
    private Camera mainCamera;

    private float distanceFromPlayer;
    public SetDestinationNearPlayer(Mob mob, float distanceFromPlayer = 0) : base(mob)
    {
        this.distanceFromPlayer = distanceFromPlayer;
    }

    public override void Update()
    {
        Debug.LogError("Setting destination near player");
        // With 3, the target lies at (3,3,3) from the player, about 5.2 units away and 3 of them
        // upward.
        status = this.mob.navigator.
                 SetDestination(WorldSupervisor.instance.GetPlayerScript().
                                playerGraphic.transform.position + Vector3.one * this.distanceFromPlayer)
                 ? Status.SUCCESS : Status.FAILURE;
    }
}
