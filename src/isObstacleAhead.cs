/*
 * Succeeds when the mob's forward obstacle indicator is active and its collider is not on the
 * terrain layer, so touching terrain alone never counts as an obstacle.
 */
using Common.BehaviourTrees;
using UnityEngine;

using Mobs;

public class IsObstacleAhead : MobNode
{
    private float range;

    public IsObstacleAhead(Mob mob, float r = 5f) : base(mob)
    {
        this.range = r;
    }

    public override void Update()
    {
        if (this.mob.forwardObstacleIndicator.active 
        && this.mob.forwardObstacleIndicator.activeCollider.gameObject.layer 
        != LayerConst.GetTerrainLayer())
        {
            status = Status.SUCCESS;
        }
        else
            status = Status.FAILURE;
    }
}
