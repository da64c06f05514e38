/*
 * Succeeds once SetTarget has given it a non-null object. Until then, Update returns without
 * touching the status.
 */
using UnityEngine;
using Common.BehaviourTrees;
using Mobs;

public class LookAtGameObjectNode : MobNode
{
    private GameObject target;

    public LookAtGameObjectNode(Mob mob) : base(mob)
    {

    }

    public override void Update()
    {
        if (this.target == null)
        {
            return;
        }
        status = Status.SUCCESS;
    }

    public void SetTarget(GameObject target)
    {
        this.target = target;
    }
}
