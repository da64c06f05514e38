/*
 * Succeeds when the player graphic is closer than range (default 20). It fails at exactly range or
 * beyond.
 */
using Common.BehaviourTrees;
using UnityEngine;
using Mobs;

public class IsPlayerClose : MobNode
{
    private float range;

    public IsPlayerClose(Mob mob, float r = 20) : base(mob)
    {
        this.range = r;
    }

    public override void Update()
    {
        var player = WorldSupervisor.instance.GetPlayerScript().playerGraphic.transform;

        float distance = Vector3.Distance(player.position, this.mob.transform.position);

        if (distance < this.range)
        {
            // Both branches log through the error log on every evaluation.
            Debug.LogError("Player close");
            status = Status.SUCCESS;
        }
        else
        {
            Debug.LogError("Player far away");
            status = Status.FAILURE;
        }
    }
}
