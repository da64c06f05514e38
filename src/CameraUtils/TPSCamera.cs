/*
 * Sets up a third-person orbit camera around the player. A gravity-free Rigidbody and a
 * MouseOrbitImproved component are added to the main camera and given the configured distance and
 * pitch limits. The orbit then becomes the look controller. The starting pitch is wrapped and
 * clamped into the allowed range before it is handed to the orbit. Release removes both
 * components.
 */
using UnityEngine;

namespace CameraUtils
{
    public class TPSCamera : CameraController
    {
        public override void Init(PlayerController playerController, CameraConfiguration config,
            CameraInitInfo cameraInitInfo)
        {
            base.Init(playerController, config, cameraInitInfo);
            // Gravity is turned off so the camera's Rigidbody does not fall.
            var rb = CameraCache.mainCamera.gameObject.GetOrAddComponent<Rigidbody>();
            rb.useGravity = false;
            var mouseOrbit = CameraCache.mainCamera.gameObject.GetOrAddComponent<MouseOrbitImproved>();
            mouseOrbit.rotationTarget = playerController.playerObject.transform;
            mouseOrbit.lookTarget = playerController.playerGraphic.graphicRoot;
            mouseOrbit.distanceMin = config.distanceMin;
            mouseOrbit.distanceMax = config.distanceMax;
            mouseOrbit.xMinLimit = config.xMinLimit;
            mouseOrbit.xMaxLimit = config.xMaxLimit;
            playerController.mouseLook = mouseOrbit;
            playerController.inputReader.lookControler = mouseOrbit;
            playerController.inputReader.TryToSetRotationButton();
            playerController.playerRaycaster.interactionDistance = 10f;
            // This is applied after the orbit is set up so the restored rotation becomes its
            // starting point.
            if (cameraInitInfo.savedRot.HasValue)
            {
                CameraCache.mainCamera.transform.localRotation = cameraInitInfo.savedRot.Value;
            }

            var cameraRot = CameraCache.mainCamera.transform.rotation;
            float x = cameraRot.eulerAngles.x;
            // eulerAngles.x lies in 0..360. An upward tilt of 10 degrees reads as 350, which is
            // above 180, so it becomes -10 and stays inside -20..80. A reading of 300 becomes -60
            // and is clamped to -20; a downward 85 stays and is clamped to 80.
            x = x > 180 ? x - 360 : x;
            x = Mathf.Clamp(x, config.xMinLimit, config.xMaxLimit);
            var middleWithX = new Vector3(x, cameraRot.eulerAngles.y, cameraRot.eulerAngles.z);
            // Yaw and roll pass through unchanged. Only the pitch is limited.
            mouseOrbit.SetMiddleOrSetRot(middleWithX);
        }

        public override void Release()
        {
            Object.Destroy(CameraCache.mainCamera.gameObject.GetComponent<Rigidbody>());
            Object.Destroy(CameraCache.mainCamera.gameObject.GetComponent<MouseOrbitImproved>());
        }

        public override void SetYRot(float yRot)
        {
            playerController.playerObject.transform.eulerAngles = new Vector3(0, yRot, 0);
            CameraCache.mainCamera.transform.eulerAngles =
                CameraCache.mainCamera.transform.eulerAngles.WithY(yRot);
        }
    }
}
