/*
 * Base for nodes that act on a single mob, fixed at construction because the setter is private.
 */
using Common.BehaviourTrees;

namespace Mobs
{
    public abstract class MobNode : Node
    {
        protected Mob mob { get; private set; }

        public MobNode(Mob mob)
        {
            this.mob = mob;
        }
    }
}
