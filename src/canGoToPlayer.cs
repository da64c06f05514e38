/*
 * Succeeds when a ray from the mob toward the player hits no non-trigger collider within range. It
 * fails otherwise.
 */
using UnityEngine;

using Common.BehaviourTrees;
using Mobs;

public class CanGoToPlayer : MobNode
{
    private float range;

    public CanGoToPlayer(Mob mob, float r = 5f) : base(mob)
    {
        this.range = r;
    }

    public override void Update()
    {
        var player = WorldSupervisor.instance.playerController.transform;

        // Only the first range units of the line are tested, so anything beyond that distance does
        // not make the check fail.
        var ray = new Ray(this.mob.transform.position,
                  player.position - this.mob.transform.position);

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, this.range, int.MaxValue, QueryTriggerInteraction.Ignore))
        {
            status = Status.FAILURE;
        }
        else
        {
            status = Status.SUCCESS;
        }
    }
}
