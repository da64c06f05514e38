/*
 * The Mob component (MobInfo keeps the file Mob.cs). A mob is created by its chunk's
 * MobGenerator, which gives it its saved data and places it. The mob then runs its behaviour
 * tree every frame: the top ParallelNode is filled by the movement its MobInfo names.
 */
using Common.BehaviourTrees;
using UnityEngine;

namespace Mobs
{
    public class Mob : MonoBehaviour
    {
        /// <summary>
        /// Mobs of chunks with a level of detail above this are hidden.
        /// </summary>
        private const int MAX_VISIBLE_LOD = 3;

        public MobLookConfig lookConfig = new MobLookConfig();

        public MobInstanceData runtimeData { get; private set; }
        public MobInfo mobInfo { get; private set; }
        public bool isFollowingPlayer { get; private set; }

        private ParallelNode behaviour;

        private MobNavigator _navigator;
        private Rigidbody _body;
        private TriggerIndicator _forwardObstacleIndicator;

        public MobNavigator navigator
        {
            get
            {
                if (_navigator == null)
                {
                    _navigator = GetComponent<MobNavigator>();
                }

                return _navigator;
            }
        }

        public Rigidbody body
        {
            get
            {
                if (_body == null)
                {
                    _body = GetComponent<Rigidbody>();
                }

                return _body;
            }
        }

        /// <summary>
        /// The trigger in front of the mob, on a child object.
        /// </summary>
        public TriggerIndicator forwardObstacleIndicator
        {
            get
            {
                if (_forwardObstacleIndicator == null)
                {
                    _forwardObstacleIndicator = GetComponentInChildren<TriggerIndicator>();
                }

                return _forwardObstacleIndicator;
            }
        }

        /// <summary>
        /// The point the mob stands on: its pivot is at its feet.
        /// </summary>
        public Vector3 groundPosition
        {
            get { return transform.position; }
        }

        /// <summary>
        /// Keeps data as the mob's own record (the generator keys the mob by it), builds the
        /// behaviour tree of the mob's logic and applies the level of detail of the chunk at
        /// index.
        /// </summary>
        public void Init(MobInstanceData data, int lod, ChunkIndex index)
        {
            runtimeData = data;
            mobInfo = data.ProvideInfo();
            navigator.speed = mobInfo.moveSpeed;
            BuildBehaviour(mobInfo.movementLogic);
            LoadLod(lod);
        }

        public void LoadLod(int lod)
        {
            gameObject.SetActive(lod <= MAX_VISIBLE_LOD);
        }

        /// <summary>
        /// A mob that follows the player or carries a rider stays where it is when its chunk
        /// is rebuilt.
        /// </summary>
        public bool CanChangeParent()
        {
            var rideable = GetComponent<Rideable>();
            return !isFollowingPlayer && (rideable == null || !rideable.isMounted);
        }

        public void Place(Vector3 position, bool local)
        {
            if (local)
            {
                transform.localPosition = position;
            }
            else
            {
                transform.position = position;
            }

            transform.rotation = Quaternion.Euler(0f, runtimeData.yRot, 0f);
            navigator.ForceEndMovement();
            if (body != null)
            {
                body.velocity = Vector3.zero;
            }
        }

        /// <summary>
        /// Without the chunk's collider under it the mob would fall, so its body is held.
        /// </summary>
        public void OnChunkColliderEnable(bool enable)
        {
            if (body != null)
            {
                body.isKinematic = !enable;
            }
        }

        /// <summary>
        /// Turns the head (or, without one, the body about the vertical) toward the point, at
        /// lookingSpeed, when the point is in front of the mob.
        /// </summary>
        public void LookAt(Vector3 worldPoint)
        {
            bool useHead = lookConfig.hasHead && lookConfig.headTransform != null;
            Transform turned = useHead ? lookConfig.headTransform : transform;
            Vector3 direction = worldPoint - turned.position;
            if (!useHead)
            {
                direction.y = 0f;
            }

            if (direction.sqrMagnitude < Mathf.Epsilon
                || Vector3.Dot(transform.forward, direction.normalized) < lookConfig.minDotToLook)
            {
                return;
            }

            turned.rotation = Quaternion.Slerp(turned.rotation, Quaternion.LookRotation(direction),
                lookConfig.lookingSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Starts or stops following the player; a mob that stops goes back to its own logic.
        /// </summary>
        public void SwitchFollow()
        {
            isFollowingPlayer = !isFollowingPlayer;
            navigator.ForceEndMovement();
            BuildBehaviour(isFollowingPlayer ? MobLogic.FOLLOW_PLAYER : mobInfo.movementLogic);
        }

        private void BuildBehaviour(MobLogic logic)
        {
            var top = new ParallelNode();
            MobMovementDecider.GetMovementForLogic(logic).ConstructLogic(this, top);
            behaviour = top;
        }

        void Update()
        {
            if (behaviour != null)
            {
                behaviour.Update();
            }
        }
    }
}
