/*
 * Switches the player to an isometric camera by adding IsometricCamera to the main camera and
 * making it the look controller. The pivot defaults to the player. An IsoCameraInfo can supply a
 * different target and a height, and SetTarget can move the pivot later.
 */
using UnityEngine;

namespace CameraUtils
{
    public class IsoCamera : CameraController
    {
        /// <summary>
        /// Kept so SetTarget can reach the component added in Init.
        /// </summary>
        private IsometricCamera cameraAdded;

        public override void Init(PlayerController playerController, CameraConfiguration config,
            CameraInitInfo cameraInitInfo)
        {
            base.Init(playerController, config, cameraInitInfo);
            cameraAdded = CameraCache.mainCamera.gameObject.GetOrAddComponent<IsometricCamera>();
            playerController.mouseLook = cameraAdded;
            playerController.inputReader.lookControler = cameraAdded;
            playerController.inputReader.TryToSetRotationButton();
            Transform target = playerController.playerObject.transform;
            // A plain CameraInitInfo gives null here, so the pivot stays on the player at the
            // player's isometric height.
            IsoCameraInfo cInfo = cameraInitInfo as IsoCameraInfo;
            if (cInfo != null && cInfo.target != null)
            {
                target = cInfo.target.transform;
            }

            cameraAdded.Init(playerController.inputReader.rotateButton, target , cInfo != null ? cInfo.height : playerController.isometricHeight);
        }

        /// <summary>
        /// Only works after Init has set cameraAdded.
        /// </summary>
        public override void SetTarget(GameObject item)
        {
            cameraAdded.pivot = item.transform;
        }

        public override void Release()
        {
            Object.Destroy(CameraCache.mainCamera.gameObject.GetComponent<IsometricCamera>());
        }

        /// <summary>
        /// Init info for this mode: an optional pivot object and a height passed to
        /// IsometricCamera.Init.
        /// </summary>
        public class IsoCameraInfo : CameraInitInfo
        {
            public GameObject target;
            public float height;

            public IsoCameraInfo(GameObject target, float height)
            {
                this.target = target;
                this.height = height;
            }
        }
    }
}
