using Common.Managers;
using Equipment;
using UnityEngine;

/// <summary>
/// The interactable of a resource in the world: gathering it yields its collectable. It needs the
/// collectable's tool among the player's tools; once gathered it is used up (hidden) until it
/// grows back.
/// </summary>
public class CollectableInteractable : Interactable
{
    public Equipment.Collectable collectable;

    private bool gathering;
    private bool hidden;

    private bool IsUsedUp()
    {
        return Manager.Get<ItemManager>().collectableKeeper.GetTimeLeft(GetId()) > 0;
    }

    public override bool CanInteract()
    {
        return !IsUsedUp() && WorldSupervisor.instance.GetPlayerScript().toolCollection.GetToolByType(collectable.toolToGather) != null;
    }

    public override Sprite GetInteractIcon()
    {
        return collectable.GetToolSprite();
    }

    public override string GetInteractionInfo()
    {
        return collectable.GetName();
    }

    public override bool OnInteractionStart()
    {
        gathering = CanInteract();
        return gathering;
    }

    /// <summary>
    /// True when the resource is used up.
    /// </summary>
    public override bool OnInteractionEnd()
    {
        if (!gathering)
        {
            return false;
        }

        gathering = false;
        ItemManager items = Manager.Get<ItemManager>();
        string id = GetId();
        items.playerItems.AddItem(collectable.itemName, 1);
        items.collectableKeeper.Collect(id, collectable.growTime);
        items.playerGoals.OnGathered(WorldSupervisor.instance.sectorKeeper.GetResourceDistrict(id), collectable.itemName);
        Show(false);
        return true;
    }

    private void Update()
    {
        bool usedUp = IsUsedUp();
        if (usedUp || hidden)
        {
            Show(!usedUp);
        }
    }

    /// <summary>
    /// Shows the resource, or hides it with its colliders while it is used up.
    /// </summary>
    private void Show(bool show)
    {
        hidden = !show;
        foreach (Renderer part in GetComponentsInChildren<Renderer>())
        {
            part.enabled = show;
        }

        foreach (Collider part in GetComponentsInChildren<Collider>())
        {
            part.enabled = show;
        }
    }
}
