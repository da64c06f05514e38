namespace Common.BehaviourTrees
{
    /// <summary>
    /// Ticks its children in order and moves on while they succeed. A failing child ("not
    /// yet") stops the tick, and the next tick resumes at that child. When the last child has
    /// succeeded the sequence succeeds and starts again from the first child on its next tick.
    /// </summary>
    public class SequenceNode : CompositeNode
    {
        private int current;

        public override void Update()
        {
            while (current < children.Count)
            {
                var child = children[current];
                child.Update();
                if (child.status != Status.SUCCESS)
                {
                    status = child.status == Status.FAILURE ? Status.FAILURE : Status.RUNNING;
                    return;
                }

                current++;
            }

            current = 0;
            status = Status.SUCCESS;
        }
    }
}
