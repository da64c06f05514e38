namespace Common.BehaviourTrees
{
    /// <summary>
    /// The result of a node's last tick. RUNNING is the value a node starts with, before it has
    /// succeeded or failed; parents never reset it.
    /// </summary>
    public enum Status
    {
        RUNNING,
        SUCCESS,
        FAILURE
    }
}
