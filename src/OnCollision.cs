/*
 * Relays each collision-enter on this object to the assigned onCollision delegate.
 */
using System;
using UnityEngine;

public class OnCollision : MonoBehaviour
{
    public Action<Collision> onCollision;

    private void OnCollisionEnter(Collision collision)
    {
        onCollision?.Invoke(collision);
    }
}
