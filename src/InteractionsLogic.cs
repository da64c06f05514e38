using UnityEngine;

/// <summary>
/// Class InteractionsLogic.
/// Interactions logic
/// </summary>
public class InteractionsLogic
{
    /// <summary>
    /// The gather action
    /// </summary>
    private GatherAction gatherAction;

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Init()
    {
        gatherAction = new GatherAction();
    }

    /// <summary>
    /// Performs the specified state.
    /// </summary>
    /// <param name="state">The state.</param>
    /// <param name="button">The button.</param>
    public void Perform(RuntimePlayerState state, GameObject button)
    {
        if (state.activeInteractable.GetType() == typeof(CollectableInteractable))
        {
            PerformCollection(state, button);
        }
        else
        {
            state.activeInteractable.Interact();
        }
    }

    /// <summary>
    /// Performs the collection.
    /// </summary>
    /// <param name="state">The state.</param>
    /// <param name="button">The button.</param>
    private void PerformCollection(RuntimePlayerState state, GameObject button)
    {
        CollectableInteractable collectableInteractable = state.activeInteractable as CollectableInteractable;
        if (collectableInteractable != null)
        {
            gatherAction.PerformAction(button, collectableInteractable, state.controller);
        }
        else
        {
            if (state.activeInteractable.OnInteractionEnd())
            {
                state.controller.ClearRaycaster();
            }
        }
    }
}
