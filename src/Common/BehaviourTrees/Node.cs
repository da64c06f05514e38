namespace Common.BehaviourTrees
{
    /// <summary>
    /// A behaviour-tree node. Update is one tick; the node leaves its result in status, which
    /// persists between ticks.
    /// </summary>
    public abstract class Node
    {
        public Status status { get; protected set; }

        public abstract void Update();
    }
}
