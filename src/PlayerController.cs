/*
 * The player: a child of the world supervisor whose playerObject is the body that moves. It
 * builds the movement controller of the current movement mode and the camera mode, drives both
 * each frame with the input reader's input, turns walking into swimming in the water and back on
 * the shore, and tells the gameplay state when what the player looks at changes.
 */
using CameraUtils;
using Menu;
using PlayerMovement;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// The moving body: Rigidbody, CapsuleCollider, ColliderBridge, YPositionKeeper and
    /// PlayerGraphic sit on it.
    /// </summary>
    public GameObject playerObject;

    /// <summary>
    /// Where the player starts and where teleporting to base leads, and the yaw it faces there.
    /// </summary>
    public Vector3 defaultStartPosition;
    public float defaultRot;

    public InputReader inputReader;
    public PlayerRaycaster playerRaycaster;
    public PlayerGraphic playerGraphic;
    public ToolCollection toolCollection;
    public Animator animator;

    /// <summary>
    /// How high above the player the isometric camera looks down from.
    /// </summary>
    public float isometricHeight = 20f;

    /// <summary>
    /// Tells when the player is in the water: walking there turns into swimming.
    /// </summary>
    public UnderwaterController underwaterController;

    [HideInInspector]
    public CameraInput mouseLook;

    [HideInInspector]
    public MovementController movementController;

    public PlayerMode currentPlayerMode { get; private set; }
    public CameraType currentCameraType { get; private set; }

    public MovementMode currentMovementMode { get; private set; }

    private MovementModeInformation movementModeInformation;
    private CameraController cameraController;
    private CameraConfiguration cameraConfiguration;
    private bool movementEnabled = true;
    private MovementInput currentInput;

    /// <summary>
    /// Puts the body at the start position facing defaultRot, keeps it under limitHeight, and
    /// starts walking in first person.
    /// </summary>
    public void InitController(float limitHeight)
    {
        playerObject.transform.position = defaultStartPosition;
        playerObject.transform.rotation = Quaternion.Euler(0f, defaultRot, 0f);
        playerObject.GetComponent<YPositionKeeper>().heightLimit = limitHeight;

        currentPlayerMode = new PlayerMode();
        cameraConfiguration = CameraConfiguration.DefaultPlayerCameraConfig();
        playerRaycaster.Init(OnInteractableStatusChange, OnModuleStatusChange);

        ChangeMovementType(MovementModeInformation.GetSimpleType(MovementMode.Walking));
        // First person: its look controller sits on this object, where InputReader looks for it.
        SetCamera(CameraType.FirstPerson, Quaternion.Euler(0f, defaultRot, 0f));
    }

    /// <summary>
    /// Leaves the current movement mode (its mount side effects) and builds the controller of
    /// the new one. Land modes keep the body on the ground; flying modes let it rise.
    /// </summary>
    public void ChangeMovementType(MovementModeInformation information)
    {
        if (movementModeInformation != null)
        {
            movementModeInformation.OnChange();
        }

        movementModeInformation = information;
        currentMovementMode = information.movementMode;
        movementController = MovementFactory.GetMovementFromType(information, playerObject, animator,
            CameraCache.mainCamera.transform);
        if (information.movementMode == MovementMode.Flying || information.movementMode == MovementMode.Swimming)
        {
            // The flying controller switches the YPositionKeeper on; it must only keep the body
            // under the height limit and above the ground, not on it.
            playerObject.GetComponent<YPositionKeeper>().keepAtGround = false;
        }

        movementController.EnableMovement(movementEnabled);
    }

    /// <summary>
    /// Switches the camera mode; the view keeps the direction it has.
    /// </summary>
    public void ChangeCameraType(CameraType cameraType)
    {
        SetCamera(cameraType, CameraCache.mainCamera.transform.rotation);
    }

    public void ChangePlayerMode(PlayerMode playerMode)
    {
        currentPlayerMode = playerMode;
        TryToUpdateGameplay();
    }

    public void EnableMovement(bool enable)
    {
        movementEnabled = enable;
        movementController.EnableMovement(enable);
    }

    public void ClearRaycaster()
    {
        playerRaycaster.ClearCurrent();
    }

    /// <summary>
    /// Lets the gameplay state, when it is the current state, show what fits the player now.
    /// </summary>
    public void TryToUpdateGameplay()
    {
        GameplayState gameplay = GameplayState.GetGameplayIfCurrent();
        if (gameplay)
        {
            gameplay.TryToUpdateFromPlayer();
        }
    }

    private void SetCamera(CameraType cameraType, Quaternion rotation)
    {
        if (cameraController != null)
        {
            cameraController.Release();
        }

        CameraInitInfo info = new CameraInitInfo { savedRot = rotation };
        switch (cameraType)
        {
            case CameraType.FirstPerson:
                cameraController = new FPSCamera();
                break;
            case CameraType.ThirdPerson:
                cameraController = new TPSCamera();
                break;
            default:
                cameraController = new IsoCamera();
                info = new IsoCamera.IsoCameraInfo(playerObject, isometricHeight);
                break;
        }

        cameraController.Init(this, cameraConfiguration, info);
        currentCameraType = cameraType;
    }

    /// <summary>
    /// Walking into the water starts swimming; swimming ends out of the water where the ground
    /// under the player lies above the water line.
    /// </summary>
    private void SwimInWater()
    {
        bool inWater = underwaterController.IsUnderWater();
        MovementMode mode = currentMovementMode;
        if (mode == MovementMode.Walking && inWater)
        {
            mode = MovementMode.Swimming;
        }
        else if (mode == MovementMode.Swimming && !inWater
            && Physics.Raycast(playerObject.transform.position + Vector3.up, Vector3.down, out RaycastHit ground, 300f, LayerConst.GetFurnitureMask())
            && ground.point.y > underwaterController.startWaterY)
        {
            mode = MovementMode.Walking;
        }

        if (mode != currentMovementMode)
        {
            ChangeMovementType(MovementModeInformation.GetSimpleType(mode));
            TryToUpdateGameplay();
        }
    }

    private void OnInteractableStatusChange(Interactable interactable, bool visible)
    {
        TryToUpdateGameplay();
    }

    private void OnModuleStatusChange(ModuleOnHover module, bool visible)
    {
        TryToUpdateGameplay();
    }

    void FixedUpdate()
    {
        if (movementController == null)
        {
            return;
        }

        MovementInput input = inputReader.GetInput();
        if (input != null)
        {
            movementController.AtFixedUpdate(input);
        }
    }

    void Update()
    {
        if (movementController == null)
        {
            return;
        }

        SwimInWater();
        currentInput = inputReader.GetInput();
        movementController.AtUpdate(currentInput);
        mouseLook.AtUpdate(currentInput);
    }

    void LateUpdate()
    {
        if (movementController == null)
        {
            return;
        }

        mouseLook.AtLateUpdate(currentInput);
    }

    /// <summary>
    /// Plays the player's sound effects.
    /// </summary>
    public SoundSource soundSource;

    /// <summary>
    /// Turns the player and the view to the yaw.
    /// </summary>
    public void SetRot(float yDegrees)
    {
        cameraController.SetYRot(yDegrees);
    }
}
