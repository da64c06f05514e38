/*
 * Each LateUpdate rescales localScale so that the world (lossy) scale stays the one it had at
 * Start, whatever the parent's scale becomes.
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
        transform.localScale = transform.localScale.MulEveryAxis(lossyScale).DivEveryAxis(transform.lossyScale);
    }
}
