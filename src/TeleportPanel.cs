/*
 * UI panel that shows the player's position each frame and moves the player to the typed
 * coordinates when the button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeleportPanel : MonoBehaviour
{
    public Text playerPos;
    public InputField x, y, z;
    public Button teleportButton;
    
    void Start()
    {
        teleportButton.onClick.AddListener(() =>
        {
            float valueX, valueY, valueZ;
            // All three fields must parse, using the current culture, or the player stays put;
            // parsing stops at the first failure.
            if (float.TryParse(x.text, out valueX) && float.TryParse(y.text, out valueY) && float.TryParse(z.text, out valueZ))
            {
                WorldSupervisor.instance.GetPlayerObject().transform.position = new Vector3(valueX, valueY, valueZ);
            }
        });
    }

    void Update()
    {
        if (WorldSupervisor.instance == null) return;

        var playerObject = WorldSupervisor.instance.GetPlayerObject();
        if (playerObject != null)
        {
            playerPos.text = WorldSupervisor.instance.GetPlayerObject().transform.position.ToString();
        }
    }
}
