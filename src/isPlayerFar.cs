/*
 * The inverse of a closeness check. With range 10, a player 9.9 units away fails and one exactly
 * 10 units away succeeds. Distance is measured to the player graphic.
 */
using Common.BehaviourTrees;
using UnityEngine;
using Mobs;

public class IsPlayerFar : MobNode
{
    private float range;

    public IsPlayerFar(Mob mob, float r = 10) : base(mob)
    {
        this.range = r;
    }

    public override void Update()
    {
        var player = WorldSupervisor.instance.GetPlayerScript().playerGraphic.transform;

        float distance = Vector3.Distance(player.position, this.mob.transform.position);

        if (distance < this.range)
        {
            status = Status.FAILURE;
        }
        else
        {
            status = Status.SUCCESS;
        }
    }
}
