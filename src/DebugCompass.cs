/*
 * Debug compass that turns two UI arrows against the followed object's yaw; it asks
 * WorldSupervisor for the player object each frame until one is returned.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCompass : MonoBehaviour {

    public Image northArrow;
    public Image southArrow;
    private GameObject followedObject;

    void Update()
    {
        if (followedObject == null)
        {
            followedObject = WorldSupervisor.instance.GetPlayerObject();
        }
        else
        {
            // At yaw 90 the north arrow gets z 90 and the south arrow z -90, so the two always
            // point 180 degrees apart.
            northArrow.rectTransform.eulerAngles = new Vector3(0, 0, 180 - followedObject.transform.eulerAngles.y);
            southArrow.rectTransform.eulerAngles = new Vector3(0, 0, -followedObject.transform.eulerAngles.y);
        }
    }
}
