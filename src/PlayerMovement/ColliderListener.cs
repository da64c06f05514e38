using UnityEngine;

namespace PlayerMovement
{
    /// <summary>
    /// Receives the collision and trigger messages that ColliderBridge forwards.
    /// </summary>
    public interface ColliderListener
    {
        void OnCollisionEnter(Collision collision);

        void OnTriggerEnter(Collider other);

        void OnCollisionStay();

        void OnTriggerStay(Collider other);

        void OnTriggerExit(Collider other);
    }
}
