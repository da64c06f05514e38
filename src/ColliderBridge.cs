using UnityEngine;
using PlayerMovement;

/// <summary>
/// Represents bridge which sends all collision and trigger calls to underlaying listener.
/// So it not stores any logic
/// </summary>
public class ColliderBridge : MonoBehaviour
{
    ColliderListener listener;

    public void Initialize(ColliderListener l)
    {
        listener = l;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (listener != null)
        {
            listener.OnCollisionEnter(collision);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (listener != null)
        {
            listener.OnTriggerEnter(other);
        }
    }

    void OnCollisionStay()
    {
        if (listener != null)
        {
            listener.OnCollisionStay();
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (listener != null)
        {
            listener.OnTriggerStay(other);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (listener != null)
        {
            listener.OnTriggerExit(other);
        }
    }
}
