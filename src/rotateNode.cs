/*
 * Calls RotateLeft on every tick. It reports FAILURE while a non-terrain obstacle is still ahead,
 * and SUCCESS once the indicator is clear or touches only terrain.
 */
using UnityEngine;
using Common.BehaviourTrees;
using Mobs;

public class RotateNode : MobNode
{
    public RotateNode(Mob mob) : base(mob)
    {

    }

    public override void Update()
    {
        this.mob.navigator.RotateLeft();
        
        if (this.mob.forwardObstacleIndicator.active 
        && this.mob.forwardObstacleIndicator.activeCollider.gameObject.layer 
        != LayerConst.GetTerrainLayer())
        {
            status = Status.FAILURE;
        }
        else
            status = Status.SUCCESS;
    }
}
