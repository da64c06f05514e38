/*
 * Halts the mob: disables the navigator component, freezes the rigidbody's rotation, forces the
 * current movement to end, then succeeds.
 */
using UnityEngine;

using Common.BehaviourTrees;
using Mobs;

public class StandInPlaceNode : MobNode
{
    private const float MAX_DESTINATION_DISTANCE = 10;

    public StandInPlaceNode(Mob mob) : base(mob)
    {    
    }

    public override void Update()
    {
        this.mob.navigator.enabled = false;
        this.mob.body.freezeRotation = true;
        this.mob.navigator.ForceEndMovement();
        status = Status.SUCCESS;
    }
}
