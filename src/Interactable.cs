/*
 * Base class for objects the player can interact with. Init puts the object on the interactable
 * layer, and most other hooks are empty or return defaults for subclasses to override.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    public virtual void Init()
    {
        gameObject.layer = LayerConst.GetInteractableLayer();
    }
    public virtual void Interact()
    {
    }
    public virtual Sprite GetInteractIcon()
    {
        return null;
    }

    public virtual bool OnInteractionStart() { return false; }
    public virtual bool OnInteractionEnd() { return false; }

    public virtual void OnVisible(bool becameVisible) { }
    public virtual bool CanInteract() { return true ; }

    public virtual Vector3 GetInterationsPosition() { return transform.position; }
    public virtual string GetInteractionInfo() { return string.Empty; }


    public virtual void UpdateInteractable(Vector3 hitPoint) { }

    /// <summary>
    /// Id built from world position to four decimals with the current culture's separator, e.g. (1,
    /// 2.5, -3) gives "1.0000|2.5000|-3.0000"; objects at the same spot share an id.
    /// </summary>
    public virtual string GetId()
    {
        var p = transform.position;
        return string.Format("{0:0.0000}|{1:0.0000}|{2:0.0000}", p.x, p.y,p.z);
    }
}
