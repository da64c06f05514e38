// Stand-in for UnityEngine.Rigidbody, RigidbodyConstraints and ForceMode: the body's settings, its velocity
// and the forces added since the last physics step, which Physics.Simulate integrates.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    /// <summary>
    /// Unlike Unity's Rigidbody, this one has no angular state such as angularVelocity or
    /// AddTorque, so nothing here makes a body turn.
    /// </summary>
    public class Rigidbody : Component
    {
        // Accumulated until the next step: acceleration (Force/Acceleration) and velocity change (Impulse/VelocityChange).
        internal Vector3 pendingAcceleration;
        internal Vector3 pendingVelocityChange;

        public float mass { get; set; } = 1f;

        public float drag { get; set; }

        public bool useGravity { get; set; } = true;

        public bool isKinematic { get; set; }

        public RigidbodyConstraints constraints { get; set; }

        public Vector3 velocity { get; set; }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                constraints = value
                    ? constraints | RigidbodyConstraints.FreezeRotation
                    : constraints & ~RigidbodyConstraints.FreezeRotation;
            }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    pendingAcceleration += force / mass;
                    break;
                case ForceMode.Acceleration:
                    pendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    pendingVelocityChange += force / mass;
                    break;
                default:
                    pendingVelocityChange += force;
                    break;
            }
        }
    }
}
