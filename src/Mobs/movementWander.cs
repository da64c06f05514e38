/*
 * Builds a wandering tree as one loop with two sequences. The first waits 8–18 seconds, picks a
 * random target 10–50 units away and waits until the mob has arrived. The second, when a
 * non-terrain obstacle is ahead, turns the mob left and picks a new random target.
 */
using Common.BehaviourTrees;
using UnityEngine;

namespace Mobs
{
    public class MovementWander : MobMovement
    {
        /// <summary>
        /// The four fields are read only when ConstructLogic runs, so changing them later does not
        /// affect a tree already built.
        /// </summary>
        public float wanderWaitFrom = 8f;
        public float wanderWaitTo = 18f;
        public float wanderDistanceFrom = 10f;
        public float wanderDistanceTo = 50f;

        public MovementWander()
        {

        }

        public override void ConstructLogic(Mob mob, ParallelNode topNode)
        {
            LoopNode loop = new LoopNode();
            topNode.Add(loop);

            SequenceNode mainSequence = new SequenceNode();
            loop.Add(mainSequence);
            mainSequence.Add(new WaitNode(mob, wanderWaitFrom, wanderWaitTo));
            mainSequence.Add(new SetDestinationRandomNode
                (mob, wanderDistanceFrom, wanderDistanceTo));
            mainSequence.Add(new GoToDestinationNode
                (mob, mob.mobInfo.moveSpeed, waitToEndMoving: true));


            SequenceNode rotateSequence = new SequenceNode();
            loop.Add(rotateSequence);

            rotateSequence.Add(new IsObstacleAhead(mob));
            rotateSequence.Add(new RotateNode(mob));
            // This node uses its default distances, so the new target lies 0–10 units away.
            rotateSequence.Add(new SetDestinationRandomNode(mob));
        }
    }
}
