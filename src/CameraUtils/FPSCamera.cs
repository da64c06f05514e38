/*
 * Sets up first-person view on the main camera. PositionKeeper holds the camera at the configured
 * offset on the player, RotationFollower turns the player with the camera, and MouseLookController
 * drives look input. The player's head and head overlay are hidden while the mode is active.
 * Release undoes all of this, so a mode switch must call Release on the old mode before Init on
 * the new one.
 */
using UnityEngine;

namespace CameraUtils
{
    public class FPSCamera : CameraController
    {
        public override void Init(PlayerController playerController, CameraConfiguration config,
            CameraInitInfo cameraInitInfo)
        {
            // The saved rotation is applied before cameraRot is read, so mouse look starts from
            // the restored angles.
            if (cameraInitInfo.savedRot.HasValue)
            {
                CameraCache.mainCamera.transform.localRotation = cameraInitInfo.savedRot.Value;
            }

            var cameraRot = CameraCache.mainCamera.transform.rotation;

            // The base call stores playerController, which Release and SetYRot use later.
            base.Init(playerController, config, cameraInitInfo);
            var cameraKeeper = playerController.playerObject.GetOrAddComponent<PositionKeeper>();
            cameraKeeper.asLocal = true;
            cameraKeeper.positionOffset = config.offset;
            cameraKeeper.keptObject = CameraCache.mainCamera.gameObject;

            var rotFollower = playerController.playerObject.GetOrAddComponent<RotationFollower>();
            rotFollower.allowY = true;
            rotFollower.followedObject = CameraCache.mainCamera.gameObject;

            playerController.playerObject.GetComponent<PlayerGraphic>().head.SetActive(false);
            playerController.playerObject.GetComponent<PlayerGraphic>().headOverlay.SetActive(false);

            var mouseLook = playerController.gameObject.GetOrAddComponent<MouseLookController>();
            // Yaw goes into mouseLook.x and pitch into mouseLook.y, which is the reverse of the
            // Euler axis letters.
            mouseLook.x = cameraRot.eulerAngles.y;
            mouseLook.y = cameraRot.eulerAngles.x;
            mouseLook.enabled = true;
            playerController.mouseLook = mouseLook;
            playerController.inputReader.lookControler = mouseLook;
            // This runs only after the new look controller is assigned to inputReader.
            playerController.inputReader.TryToSetRotationButton();
            // First person uses 4 here, while third person uses 10.
            playerController.playerRaycaster.interactionDistance = 4f;
            mouseLook.mainTransform = CameraCache.mainCamera.transform;
            // Moves the camera to the kept position at once instead of waiting for the keeper to
            // update.
            CameraCache.mainCamera.transform.position = cameraKeeper.GetPos();
        }

        public override void Release()
        {
            // The keeper and follower are destroyed. Mouse look is only disabled, so
            // GetOrAddComponent finds it again on the next Init.
            Object.Destroy(playerController.playerObject.GetComponent<PositionKeeper>());
            Object.Destroy(playerController.playerObject.GetComponent<RotationFollower>());
            playerController.gameObject.GetComponent<MouseLookController>().enabled = false;

            playerController.playerObject.GetComponent<PlayerGraphic>().head.SetActive(true);
            playerController.playerObject.GetComponent<PlayerGraphic>().headOverlay.SetActive(true);
        }

        /// <summary>
        /// Sets the follower and the camera yaw together so the player body and the view face the
        /// same way.
        /// </summary>
        public override void SetYRot(float yRot)
        {
            playerController.playerObject.GetComponent<RotationFollower>().OverrideFollowedRotation(new Vector3(0, yRot, 0));
            CameraCache.mainCamera.transform.eulerAngles =
                CameraCache.mainCamera.transform.eulerAngles.WithY(yRot);
        }
    }
}
