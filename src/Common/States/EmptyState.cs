using Common.Managers.States;

namespace Common.States
{
    /// <summary>
    /// A state with no screen: the world shows with no gameplay UI while it is on top, e.g.
    /// while an interactable plays its animation.
    /// </summary>
    public class EmptyState : State
    {
    }
}
