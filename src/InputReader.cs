/*
 * Builds the player's movement input, using keyboard axes in the editor and on-screen controls
 * elsewhere. The controls are taken from a GameplayStateConnector found in the scene, and Update
 * retries the search until an analog input exists. When disabled through SetActive or when time
 * scale is zero, GetInput returns null.
 */
using UnityEngine;

using Common.GameUI;
using Common.Gameplay;
using PlayerMovement;
using Menu;

public class InputReader : MonoBehaviour
{

    //movement
    public UniversalAnalogInput analogInput;
    public SimpleRepeatArea jumpButton;
    public SimpleRepeatArea upButton;
    public SimpleRepeatArea downButton;
    public CameraInput lookControler;
    public SimpleRepeatButton rotateButton;

    bool isActive = true;

    public void SetActive(bool enabled)
    {
        this.isActive = enabled;
    }

    void Update()
    {
        // FindObjectOfType runs every frame while the controls are missing, so the search repeats
        // until a connector appears.
        if (analogInput == null || analogInput.IsAnalogNull())
        {
            TryToFindControlls();
        }
    }

    public void TryToSetRotationButton()
    {
        GameplayStateConnector connector = GameObject.FindObjectOfType<GameplayStateConnector>();
        if (connector != null && lookControler != null)
        {
            rotateButton = connector.rotateCameraButton;
            lookControler.SetRotateButton(rotateButton);
        }
    }

    void TryToFindControlls()
    {
        GameplayStateConnector connector = GameObject.FindObjectOfType<GameplayStateConnector>();
        if (connector != null)
        {
            rotateButton = connector.rotateCameraButton;
            analogInput = connector.analogInput;
            jumpButton = connector.jumpButton;
            // The fly up and fly down buttons come from the connector's button map by
            // GameplayButtons key, not from direct fields.
            upButton = connector.buttonObjects[GameplayButtons.FlyUp].GetComponent<SimpleRepeatArea>();
            downButton = connector.buttonObjects[GameplayButtons.FlyDown].GetComponent<SimpleRepeatArea>();
            // The look controller is the CameraInput on this same object, and it is handed the
            // connector's rotate button.
            lookControler = GetComponent<CameraInput>();
            lookControler.SetRotateButton(rotateButton);
        }
    }

    public MovementInput GetInput()
    {
        if (analogInput == null || !isActive || Time.timeScale == 0)
        {
            return null;
        }

        if (Application.isEditor)
        {
            // In the editor Jump also counts as fly up, and the on-screen up and down buttons
            // still work alongside the keys.
            return new MovementInput(
          Input.GetAxis("Horizontal"),
          Input.GetAxis("Vertical"),
          Input.GetButton("Jump"),
          Input.GetButton("Jump") || upButton.pressed,
          Input.GetButton("Crouch") || downButton.pressed);
        }
        else
        {
            // On devices the stick position gives both axes, and the three buttons give jump, up
            // and down.
            Vector2 pos = analogInput.CalculatePosition();
            return new MovementInput(pos.x,
                pos.y,
                jumpButton.pressed,
                upButton.pressed,
                downButton.pressed);
        }
    }

}
