namespace Common.BehaviourTrees
{
    /// <summary>
    /// Repeats its children forever: every child is ticked on every tick, so a child that
    /// fails does not hold back the others. It never finishes.
    /// </summary>
    public class LoopNode : CompositeNode
    {
        public override void Update()
        {
            foreach (var child in children)
            {
                child.Update();
            }

            status = Status.RUNNING;
        }
    }
}
