using UnityEngine;

namespace Mobs
{
    /// <summary>
    /// Walks its mob to a destination on the terrain: it turns the mob toward the target, moves
    /// it there at speed and keeps it on the ground below. Disabled, it stands still;
    /// SetDestination switches it on again.
    /// </summary>
    public class MobNavigator : MonoBehaviour
    {
        /// <summary>
        /// Rays looking for the ground under a point start this high above it.
        /// </summary>
        private const float GROUND_PROBE_HEIGHT = 500f;

        public float speed = 1f;

        /// <summary>
        /// Degrees per second, for turning toward the target and for RotateLeft.
        /// </summary>
        public float rotationSpeed = 120f;

        /// <summary>
        /// The mob has arrived once it is this close to the target on the ground plane.
        /// </summary>
        public float stoppingDistance = 0.5f;

        public bool moving { get; private set; }

        private Vector3 destination;

        /// <summary>
        /// Accepts the target when there is terrain under it: the mob then walks to the point
        /// of the ground below or above the target. A target over no loaded terrain is refused.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            RaycastHit hit;
            if (!FindGround(target, out hit))
            {
                return false;
            }

            destination = hit.point;
            moving = true;
            enabled = true;
            return true;
        }

        public void ForceEndMovement()
        {
            moving = false;
        }

        /// <summary>
        /// Turns the mob left by one frame's worth of rotationSpeed.
        /// </summary>
        public void RotateLeft()
        {
            transform.Rotate(new Vector3(0f, -rotationSpeed * Time.deltaTime, 0f));
        }

        void Update()
        {
            if (!moving)
            {
                return;
            }

            Vector3 position = transform.position;
            Vector3 toTarget = (destination - position).WithY(0f);
            float distance = toTarget.magnitude;
            if (distance <= stoppingDistance)
            {
                moving = false;
                return;
            }

            Vector3 direction = toTarget / distance;
            transform.rotation = Quaternion.RotateTowards(transform.rotation,
                Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);

            Vector3 next = position + direction * Mathf.Min(speed * Time.deltaTime, distance);
            RaycastHit hit;
            if (!FindGround(next, out hit))
            {
                // The way leads off the loaded terrain.
                moving = false;
                return;
            }

            transform.position = hit.point;
        }

        private static bool FindGround(Vector3 point, out RaycastHit hit)
        {
            return Physics.Raycast(point.WithY(GROUND_PROBE_HEIGHT), Vector3.down, out hit,
                GROUND_PROBE_HEIGHT * 2f, LayerConst.GetTerrainLayerMask());
        }
    }
}
