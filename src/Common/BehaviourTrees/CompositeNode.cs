using System.Collections.Generic;

namespace Common.BehaviourTrees
{
    /// <summary>
    /// A node with children, ticked in the order they were added.
    /// </summary>
    public abstract class CompositeNode : Node
    {
        protected readonly List<Node> children = new List<Node>();

        public void Add(Node child)
        {
            children.Add(child);
        }
    }
}
