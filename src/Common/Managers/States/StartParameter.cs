namespace Common.Managers.States
{
    /// <summary>
    /// Base of the parameters a state is started with.
    /// </summary>
    public class StartParameter
    {
    }
}
