/*
 * Sets the navigator's speed on every tick. With waitToEndMoving it reports FAILURE while the
 * navigator is still moving and SUCCESS once it stops. Without it, it reports SUCCESS at once.
 */
using Common.BehaviourTrees;
using UnityEngine;
using Mobs;

public class GoToDestinationNode : MobNode
{
    private float speed = 1f;
    private bool waitToEndMoving = true;

    public GoToDestinationNode(Mob mob, float speed, bool waitToEndMoving = true) : base(mob)
    {
        this.speed = speed;
        this.waitToEndMoving = waitToEndMoving;
    }

    public override void Update()
    {
        this.mob.navigator.speed = this.speed;

        if (this.mob.navigator.moving && waitToEndMoving)
        {
            status = Status.FAILURE;
        }
        else
        {
            status = Status.SUCCESS;
        }
    }
}
