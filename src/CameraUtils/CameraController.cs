/*
 * Base for the camera modes. Init binds a mode to a player and Release undoes that. SetYRot and
 * SetTarget do nothing unless a mode overrides them. CameraInitInfo passes an optional rotation to
 * restore.
 */
using UnityEngine;

namespace CameraUtils
{
    public class CameraInitInfo
    {
        /// <summary>
        /// Null means the camera keeps its current rotation.
        /// </summary>
        public Quaternion? savedRot;
    }

    public class CameraController
    {
        protected PlayerController playerController;

        public virtual void Init(PlayerController playerController, CameraConfiguration config,
            CameraInitInfo cameraInitInfo)
        {
            this.playerController = playerController;
        }

        public virtual void Release()
        {
        }

        public virtual void SetYRot(float yRot)
        {
        }

        public virtual void SetTarget(GameObject item)
        {
        }
    }
}
