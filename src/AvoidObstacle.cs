/*
 * Steers around an obstacle by measuring the free distance along both forward diagonals and
 * turning toward the more open side.
 */
using UnityEngine;

using Common.BehaviourTrees;
using Mobs;

public class AvoidObstacle : MobNode
{
    private float range;

    public AvoidObstacle(Mob mob, float r = 8f) : base(mob)
    {
        this.range = r;
    }

    public override void Update()
    {
        // Both rays start half a unit above the ground position and point forward, tilted 0.6 to
        // each side.
        float distLeft = this.DoRaycast(new Ray(this.mob.groundPosition + Vector3.up * 0.5f,
                         this.mob.transform.forward + -this.mob.transform.right * 0.6f));
        float distRight = this.DoRaycast(new Ray(this.mob.groundPosition + Vector3.up * 0.5f,
                          this.mob.transform.forward + this.mob.transform.right * 0.6f));
        float angle = 0f;
        // When the left diagonal is clearer, the angle is negative (a left turn about Y) and grows
        // as the right-hand hit gets closer. With range 8, distRight 3 gives t = 3/6 and an angle
        // of -30. Lerp clamps t, so a side that is free for range-2 or more gives 0.
        if (distLeft > distRight)
        {
            angle = Mathf.Lerp(-60f, 0, distRight / (this.range - 2f));
        }
        else
        {
            angle = Mathf.Lerp(60f, 0, distLeft / (this.range - 2f));
        }
        // The angle is scaled by Time.deltaTime, so at 60 fps -30 becomes about -0.5 degrees. The
        // target lies range units along that turned direction, and the status follows whether the
        // navigator accepts it.
        status = this.mob.GetComponent<MobNavigator>()
                 .SetDestination(this.mob.transform.position + Quaternion.Euler(0, angle * Time.deltaTime, 0) *
                                (this.mob.transform.forward * this.range))
                 ? Status.SUCCESS : Status.FAILURE;
    }

    private float DoRaycast(Ray ray)
    {
        RaycastHit hit;

        // The mask int.MaxValue covers every layer but 31, and triggers are ignored. A miss counts
        // as the full range.
        if (Physics.Raycast(ray, out hit, this.range, int.MaxValue, QueryTriggerInteraction.Ignore))
        {
            return hit.distance;
        }
        else
        {
            return this.range;
        }
    }
}
