/*
 * A mob node whose Update does nothing and leaves the status as it was.
 */
using UnityEngine;
using Common.BehaviourTrees;
using Mobs;

public class SetResourceDestinationNode : MobNode
{
    public SetResourceDestinationNode(Mob mob) : base(mob)
    {

    }

    public override void Update()
    {
    }
}
