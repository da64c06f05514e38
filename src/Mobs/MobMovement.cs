/*
 * By default, ConstructLogic only adds an empty LoopNode to the top parallel node. Subclasses
 * override it.
 */
using Common.BehaviourTrees;
using UnityEngine;

namespace Mobs
{
    public abstract class MobMovement
    {
        public virtual void ConstructLogic(Mob mob, ParallelNode topNode)
        {
            LoopNode loop = new LoopNode();
            topNode.Add(loop);
        }
    }
}
