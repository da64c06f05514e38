/*
 * Builds a follow-the-player tree with two branches under the parallel node. The first is a loop
 * that, after a 1–2 second wait, sets a target near the player, but only when the player is at
 * least 10 units away. The second is a sequence that, when a non-terrain obstacle is ahead, stops
 * the mob and steers it toward the clearer side. It then waits for movement to end.
 */
using Common.BehaviourTrees;
using UnityEngine;

namespace Mobs
{
    public class MovementFollowPlayer : MobMovement
    {
        public MovementFollowPlayer()
        {

        }

        public override void ConstructLogic(Mob mob, ParallelNode topNode)
        {
            LoopNode loop = new LoopNode();
            topNode.Add(loop);

            SequenceNode mainSequence = new SequenceNode();
            loop.Add(mainSequence);
            mainSequence.Add(new WaitNode(mob, 1f, 2f));
            mainSequence.Add(new IsPlayerFar(mob, 10f));
            // The offset 3 is added on every axis, so the target lies at (3,3,3) from the player.
            mainSequence.Add(new SetDestinationNearPlayer(mob, 3f));

            SequenceNode avoidObstacleSequence = new SequenceNode();
            topNode.Add(avoidObstacleSequence);
            SequenceNode obstacleNode = new SequenceNode();
            avoidObstacleSequence.Add(obstacleNode);
            obstacleNode.Add(new IsObstacleAhead(mob, 5f));
            obstacleNode.Add(new StandInPlaceNode(mob));
            obstacleNode.Add(new AvoidObstacle(mob, 8f));
            avoidObstacleSequence.Add(new GoToDestinationNode(mob, mob.mobInfo.moveSpeed, waitToEndMoving: true));
        }
    }
}
