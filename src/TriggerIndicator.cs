/*
 * Remembers the last solid collider touching this object's trigger; other triggers are ignored.
 */
using UnityEngine;

public class TriggerIndicator : MonoBehaviour {
    public bool active => activeCollider != null;
    public Collider activeCollider { get; private set; }

    private void OnTriggerEnter(Collider collider) {
        if (!collider.isTrigger) {
            activeCollider = collider;
        }
    }

    private void OnTriggerStay(Collider collider) {
        if (!collider.isTrigger) {
            activeCollider = collider;
        }
    }

    /// <summary>
    /// Any solid collider leaving clears the record, even if another still overlaps, until
    /// OnTriggerStay sets it again.
    /// </summary>
    private void OnTriggerExit(Collider collider) {
        if (!collider.isTrigger) {
            activeCollider = null;
        }
    }
}
