/*
 * A two-phase timer that reports FAILURE while it waits and SUCCESS once a random duration has
 * passed.
 */
using Common.BehaviourTrees;
using UnityEngine;

using Mobs;

internal class WaitNode : MobNode
{
    private float from, to;
    private float endTime;

    public WaitNode(Mob mob, float fromDuration, float toDuration) : base(mob)
    {
        this.from = fromDuration;
        this.to = toDuration;
    }

    public WaitNode(Mob mob, float duration) : base(mob)
    {
        // Setting both bounds to the same value gives a fixed wait.
        this.from = this.to = duration;
    }

    public override void Update()
    {
        // Any status other than FAILURE starts a new wait. For example, with 8–18 seconds and
        // Time.time 100, endTime falls between 108 and 118. The node then reports FAILURE until
        // that time has passed, and the tick after its SUCCESS starts a fresh wait.
        if (status != Status.FAILURE)
        {
            this.endTime = Time.time + Random.Range(from, to);
            status = Status.FAILURE;
        }
        else
        {
            if (Time.time > this.endTime)
            {
                status = Status.SUCCESS;
            }
        }
    }
}
