namespace Common.BehaviourTrees
{
    /// <summary>
    /// Ticks every child on every tick, whatever their results. It succeeds when all children
    /// succeeded this tick, fails when any failed, and runs otherwise.
    /// </summary>
    public class ParallelNode : CompositeNode
    {
        public override void Update()
        {
            bool allSucceeded = true;
            bool anyFailed = false;
            foreach (var child in children)
            {
                child.Update();
                allSucceeded &= child.status == Status.SUCCESS;
                anyFailed |= child.status == Status.FAILURE;
            }

            status = anyFailed ? Status.FAILURE : allSucceeded ? Status.SUCCESS : Status.RUNNING;
        }
    }
}
