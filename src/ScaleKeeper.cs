/*
 * Each LateUpdate rewrites localScale by combining it with the current world (lossy) scale through
 * the DiffEveryAxis extension.
 */
using UnityEngine;

public class ScaleKeeper : MonoBehaviour
{
    private Vector3 lossyScale;

    // Use this for initialization
    void Start () {

        lossyScale = transform.lossyScale;
    }

    private void LateUpdate()
    {
        transform.localScale = transform.localScale.DiffEveryAxis(transform.lossyScale);
    }
}
