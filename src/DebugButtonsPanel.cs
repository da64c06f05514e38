/*
 * Debug panel with two buttons: one toggles the player's YPositionKeeper and CapsuleCollider
 * together, the other cycles the player's movement speed multiplier through the speeds array.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugButtonsPanel : MonoBehaviour {

    public Button enableColliderButton;
    public Button speedButton;

    public float[] speeds = new float[] { 1f, 3f, 15f };
    public int currentSpeedIndex;
    bool collide = true;

    void Start()
    {
        enableColliderButton.onClick.AddListener(SwitchPlayerCollider);
        speedButton.onClick.AddListener(SwitchSpeed);
    }
    public void SwitchPlayerCollider()
    {
        collide = !collide;
        YPositionKeeper yKeeper = WorldSupervisor.instance.GetPlayerObject().GetComponent<YPositionKeeper>();
        CapsuleCollider capsuleCol = WorldSupervisor.instance.GetPlayerObject().GetComponent<CapsuleCollider>();

        yKeeper.enabled = collide;
        capsuleCol.enabled = collide;

        Text t = enableColliderButton.GetComponentInChildren<Text>();
        // The label names what the next click will do.
        t.text = (collide ? "Disable" : "Enable") + "\nCollider";
    }

    public void SwitchSpeed()
    {
        // The value at the current index is applied before the index advances, so with the
        // defaults and index 0, clicks give x1, x3, x15, then x1 again.
        float speed = speeds[currentSpeedIndex];
        WorldSupervisor.instance.GetPlayerScript().movementController.SetSpeedMultipler(speed);
        Text t = speedButton.GetComponentInChildren<Text>();
        t.text = "Speed\nx" + speed;
        currentSpeedIndex++;
        if (currentSpeedIndex >= speeds.Length) currentSpeedIndex = 0;
    }
}
