using UnityEngine;

/// <summary>
/// The interactable of a resource in the world: gathering it yields its collectable.
/// </summary>
public class CollectableInteractable : Interactable
{
    public Equipment.Collectable collectable;

    public override bool OnInteractionStart()
    {
        throw new System.NotImplementedException();
    }

    /// <summary>
    /// True when the resource is used up.
    /// </summary>
    public override bool OnInteractionEnd()
    {
        throw new System.NotImplementedException();
    }
}
