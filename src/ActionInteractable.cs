/*
 * Interactable that fires the "action" trigger on the first Animator found on this object or its
 * parents, and does nothing if there is none. It always reports that it can be interacted with.
 * Its interaction point sits at positionPivotOffset from the transform, one unit up by default.
 */
using UnityEngine;

public class ActionInteractable : Interactable
{
    public Vector3 positionPivotOffset = new Vector3(0, 1, 0);

    void SetTrigger()
    {
        var animator = GetComponentInParent<Animator>();
        if (animator == null)
            return;

        animator.SetTrigger("action");
    }

    public override void Interact()
    {
        SetTrigger();
    }

    public override bool OnInteractionStart()
    {
        return base.OnInteractionStart();
    }

    public override bool OnInteractionEnd()
    {
        return base.OnInteractionEnd();
    }

    public override bool CanInteract()
    {
        return true;
    }

    public override Vector3 GetInterationsPosition()
    {
        return transform.position + positionPivotOffset;
    }

    public override string GetInteractionInfo()
    {
        return base.GetInteractionInfo();
    }
}
