/*
 * Turns the mob toward a point one unit below the main camera and always succeeds.
 */
using UnityEngine;
using Common.BehaviourTrees;
using Mobs;

public class LookAtPlayerNode : MobNode
{
    private Camera mainCamera;
    public LookAtPlayerNode(Mob mob) : base(mob)
    {
        
    }

    public override void Update()
    {
        // Camera.main is looked up on the first tick and then cached.
        if (this.mainCamera == null)
        {
            this.mainCamera = Camera.main;
        }

        this.mob.LookAt(this.mainCamera.transform.position + Vector3.down);
        status = Status.SUCCESS;
    }
}
