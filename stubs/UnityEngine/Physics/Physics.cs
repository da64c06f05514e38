// Stand-in for UnityEngine.Physics, RaycastHit, Collision and QueryTriggerInteraction.
// Queries test every enabled collider on an active object whose layer is in the mask and report the nearest
// hit. Simulate runs Unity's default fixed steps (0.02 s) for the time it is given: non-kinematic bodies get
// gravity, forces and drag, then move; a body meeting a solid collider (rays cast along the motion from its
// bounds) stops at the surface, keeps only the velocity along it, and both objects get OnCollisionEnter (first
// contact) or OnCollisionStay; a surface reaching into a body's lower half lifts the body onto it. Trigger
// colliders overlapping another collider (one of the two on a Rigidbody) send OnTriggerEnter/Stay/Exit to both
// objects.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;

        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider => hitCollider;

        public Rigidbody rigidbody => hitCollider != null ? hitCollider.attachedRigidbody : null;

        // As in Unity: the transform of the hit collider's Rigidbody if it has one, else of the collider.
        public Transform transform
        {
            get
            {
                Rigidbody body = rigidbody;
                return body != null ? body.transform : (hitCollider != null ? hitCollider.transform : null);
            }
        }
    }

    /// <summary>
    /// Unlike Unity's Collision, this one carries no contact points, contactCount or impulse. Only
    /// the collider, its Rigidbody and the relative velocity are filled in.
    /// </summary>
    public class Collision
    {
        public Collider collider { get; internal set; }

        public Rigidbody rigidbody { get; internal set; }

        public Vector3 relativeVelocity { get; internal set; }

        public GameObject gameObject => collider != null ? collider.gameObject : null;

        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private const float FixedStep = 0.02f;
        private const float Skin = 0.01f;
        private static float pendingTime;
        private static HashSet<(Rigidbody, Collider)> contacts = new HashSet<(Rigidbody, Collider)>();
        private static HashSet<(Collider, Collider)> triggerPairs = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            bool hitsTriggers = queryTriggerInteraction == QueryTriggerInteraction.Collide
                || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            return Cast(Object.FindObjectsOfType<Collider>(), origin, direction, maxDistance, layerMask, hitsTriggers, null, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 line = end - start;
            return Raycast(start, line, out hitInfo, line.magnitude, layerMask, queryTriggerInteraction);
        }

        private static bool Cast(Collider[] colliders, Vector3 origin, Vector3 direction, float maxDistance, int layerMask, bool hitsTriggers,
            HashSet<Collider> ignored, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float length = direction.magnitude;
            if (length < 1e-12f)
            {
                return false;
            }
            direction /= length;
            bool found = false;
            foreach (Collider collider in colliders)
            {
                if (collider == null || !collider.enabled || (collider.isTrigger && !hitsTriggers) || (layerMask & (1 << collider.gameObject.layer)) == 0
                    || (ignored != null && ignored.Contains(collider)))
                {
                    continue;
                }
                float distance;
                Vector3 normal;
                if (collider.IntersectRay(origin, direction, found ? hitInfo.distance : maxDistance, out distance, out normal)
                    && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { hitCollider = collider, distance = distance, normal = normal, point = origin + direction * distance };
                }
            }
            return found;
        }

        // Forgets the time not yet simulated and the contacts of the last step (for EngineLoop.Reset).
        internal static void Reset()
        {
            pendingTime = 0f;
            contacts = new HashSet<(Rigidbody, Collider)>();
            triggerPairs = new HashSet<(Collider, Collider)>();
        }

        /// <summary>
        /// Unity advances the simulation once by exactly step. This stub instead adds step to a
        /// carried remainder and runs whole 0.02 s steps. So Simulate(0.05f) runs two steps and
        /// keeps about 0.01 s, and a call that leaves less than 0.02 s pending moves nothing.
        /// </summary>
        public static void Simulate(float step)
        {
            pendingTime += step;
            while (pendingTime >= FixedStep)
            {
                pendingTime -= FixedStep;
                Step(FixedStep);
            }
        }

        private static void Step(float dt)
        {
            HashSet<(Rigidbody, Collider)> touching = new HashSet<(Rigidbody, Collider)>();
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic)
                {
                    body.pendingAcceleration = Vector3.zero;
                    body.pendingVelocityChange = Vector3.zero;
                    continue;
                }
                Vector3 velocity = body.velocity + body.pendingVelocityChange + body.pendingAcceleration * dt;
                if (body.useGravity)
                {
                    velocity += gravity * dt;
                }
                body.pendingAcceleration = Vector3.zero;
                body.pendingVelocityChange = Vector3.zero;
                velocity *= Mathf.Clamp01(1f - body.drag * dt);
                // Only the position flags are used here. Bodies are never rotated in this stub,
                // unlike Unity, so the rotation flags change nothing.
                RigidbodyConstraints frozen = body.constraints;
                velocity = new Vector3(
                    (frozen & RigidbodyConstraints.FreezePositionX) != 0 ? 0f : velocity.x,
                    (frozen & RigidbodyConstraints.FreezePositionY) != 0 ? 0f : velocity.y,
                    (frozen & RigidbodyConstraints.FreezePositionZ) != 0 ? 0f : velocity.z);
                // Only this body is moved or slowed. Another Rigidbody it runs into is treated
                // like a static collider and is not pushed, whereas Unity exchanges momentum
                // between them.
                body.velocity = Move(colliders, body, velocity, dt, touching);
            }
            foreach ((Rigidbody body, Collider other) in touching)
            {
                if (body == null || other == null)
                {
                    continue;
                }
                string message = contacts.Contains((body, other)) ? "OnCollisionStay" : "OnCollisionEnter";
                // The body's side of the Collision is its first collider from
                // GetComponentInChildren, which need not be the one that touched. Unity reports
                // the collider actually in contact.
                Collider own = body.GetComponentInChildren<Collider>();
                Rigidbody otherBody = other.attachedRigidbody;
                Vector3 relative = body.velocity - (otherBody != null ? otherBody.velocity : Vector3.zero);
                body.gameObject.SendMessageInternal(message, new Collision { collider = other, rigidbody = otherBody, relativeVelocity = relative });
                if (body != null && other != null && other.gameObject != body.gameObject)
                {
                    other.gameObject.SendMessageInternal(message, new Collision { collider = own, rigidbody = body, relativeVelocity = relative });
                }
            }
            // Contacts that ended are dropped without a message: this stub never sends
            // OnCollisionExit, unlike Unity.
            contacts = touching;
            UpdateTriggers();
        }

        // Moves the body by velocity * dt, stopping at solid colliders in the way; returns the velocity left.
        private static Vector3 Move(Collider[] colliders, Rigidbody body, Vector3 velocity, float dt, HashSet<(Rigidbody, Collider)> touching)
        {
            HashSet<Collider> own = new HashSet<Collider>();
            foreach (Collider collider in body.GetComponentsInChildren<Collider>())
            {
                if (collider.enabled && !collider.isTrigger)
                {
                    own.Add(collider);
                }
            }
            Vector3 motion = velocity * dt;
            if (own.Count == 0)
            {
                body.transform.position += motion;
                return velocity;
            }
            // A surface reaching into the lower half of the body (a slope, or a peak between the casts below) lifts
            // the body onto it: a solid body never sinks in.
            Bounds standing = BodyBounds(own);
            Vector3 reach = Vector3.Max(standing.extents - new Vector3(Skin, 0f, Skin), Vector3.zero);
            float lift = 0f;
            for (int i = 0; i < 5; i++)
            {
                Vector3 start = standing.center + (i == 4 ? Vector3.zero : new Vector3((i & 1) == 0 ? -reach.x : reach.x, 0f, (i & 2) == 0 ? -reach.z : reach.z));
                RaycastHit ground;
                if (Cast(colliders, start, Vector3.down, standing.extents.y, AllLayers, false, own, out ground))
                {
                    lift = Mathf.Max(lift, standing.extents.y - ground.distance);
                }
            }
            body.transform.position += Vector3.up * lift;
            for (int iteration = 0; iteration < 3; iteration++)
            {
                float length = motion.magnitude;
                if (length < 1e-6f)
                {
                    break;
                }
                Vector3 direction = motion / length;
                Bounds box = BodyBounds(own);
                Vector3 extents = Vector3.Max(box.extents - new Vector3(Skin, Skin, Skin), Vector3.zero);
                // A surface already inside the body (met from within, as when it was moved onto it) does not hold it.
                Bounds inner = new Bounds(box.center, extents * 2f + new Vector3(Skin, Skin, Skin));
                RaycastHit nearest = new RaycastHit();
                bool blocked = false;
                // Unity sweeps the body's shape. Here nine rays stand in, from the eight corners
                // of the shrunk box and from its centre, so an obstacle narrower than the gaps
                // between them can be passed through.
                for (int i = 0; i < 9; i++)
                {
                    Vector3 start = i == 8 ? box.center : box.center + new Vector3(
                        (i & 1) == 0 ? -extents.x : extents.x, (i & 2) == 0 ? -extents.y : extents.y, (i & 4) == 0 ? -extents.z : extents.z);
                    RaycastHit hit;
                    if (Cast(colliders, start, direction, length + Skin, AllLayers, false, own, out hit) && !inner.Contains(hit.point)
                        && (!blocked || hit.distance < nearest.distance))
                    {
                        nearest = hit;
                        blocked = true;
                    }
                }
                if (!blocked)
                {
                    body.transform.position += motion;
                    break;
                }
                float allowed = Mathf.Max(0f, nearest.distance - Skin);
                body.transform.position += direction * allowed;
                touching.Add((body, nearest.collider));
                Vector3 normal = nearest.normal;
                velocity -= normal * Mathf.Min(0f, Vector3.Dot(velocity, normal));
                motion -= direction * allowed;
                motion -= normal * Mathf.Min(0f, Vector3.Dot(motion, normal));
            }
            return velocity;
        }

        private static Bounds BodyBounds(HashSet<Collider> colliders)
        {
            bool first = true;
            Bounds all = new Bounds();
            foreach (Collider collider in colliders)
            {
                if (first)
                {
                    all = collider.bounds;
                    first = false;
                }
                else
                {
                    all.Encapsulate(collider.bounds);
                }
            }
            return all;
        }

        private static void UpdateTriggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            Rigidbody[] bodies = new Rigidbody[colliders.Length];
            for (int i = 0; i < colliders.Length; i++)
            {
                bodies[i] = colliders[i].attachedRigidbody;
            }
            HashSet<(Collider, Collider)> current = new HashSet<(Collider, Collider)>();
            for (int t = 0; t < colliders.Length; t++)
            {
                Collider trigger = colliders[t];
                if (!trigger.enabled || !trigger.isTrigger)
                {
                    continue;
                }
                Bounds triggerBounds = trigger.bounds;
                for (int o = 0; o < colliders.Length; o++)
                {
                    Collider other = colliders[o];
                    // A pair of triggers is counted once.
                    if (o == t || !other.enabled || (other.isTrigger && o < t))
                    {
                        continue;
                    }
                    if ((bodies[t] == null && bodies[o] == null) || (bodies[t] != null && bodies[t] == bodies[o]))
                    {
                        continue;
                    }
                    // The trigger is tested by its bounds box, so a sphere or rotated trigger also
                    // reacts in the corners of that box, where Unity tests the actual shape.
                    if (other.OverlapsBox(triggerBounds))
                    {
                        current.Add((trigger, other));
                    }
                }
            }
            foreach ((Collider trigger, Collider other) in current)
            {
                if (trigger == null || other == null)
                {
                    continue;
                }
                string message = triggerPairs.Contains((trigger, other)) ? "OnTriggerStay" : "OnTriggerEnter";
                trigger.gameObject.SendMessageInternal(message, other);
                if (trigger != null && other != null)
                {
                    other.gameObject.SendMessageInternal(message, trigger);
                }
            }
            foreach ((Collider trigger, Collider other) in triggerPairs)
            {
                if (!current.Contains((trigger, other)) && trigger != null && other != null)
                {
                    trigger.gameObject.SendMessageInternal("OnTriggerExit", other);
                    other.gameObject.SendMessageInternal("OnTriggerExit", trigger);
                }
            }
            triggerPairs = current;
        }
    }
}
