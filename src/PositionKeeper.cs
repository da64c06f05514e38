/*
 * Every frame, this moves keptObject onto this object's position axis by axis. A disallowed axis
 * keeps keptObject's own coordinate. positionOffset is then added on the allowed axes, either as a
 * world vector or, with asLocal, rotated into this object's orientation.
 */
using UnityEngine;

public class PositionKeeper : MonoBehaviour
{
    public Vector3 positionOffset;
    public GameObject keptObject;
    public bool asLocal;

    public bool allowX = true;
    public bool allowY = true;
    public bool allowZ = true;

    void Update()
    {
        keptObject.transform.position = GetPos();
    }

    public Vector3 GetPos()
    {
        Vector3 pos = new Vector3(allowX ? transform.position.x : keptObject.transform.position.x,
            allowY ? transform.position.y : keptObject.transform.position.y,
            allowZ ? transform.position.z : keptObject.transform.position.z);
        Vector3 allowed = new Vector3(allowX ? 1 : 0, allowY ? 1 : 0, allowZ ? 1 : 0);

        if (asLocal)
        {
            return pos + Vector3.Scale(transform.TransformDirection(positionOffset), allowed);
        }
        else
        {
            return pos + Vector3.Scale(positionOffset, allowed);
        }
    }
}
