using System.Collections.Generic;
using Menu;
using Mobs;
using PlayerMovement;
using UnityEngine;

/// <summary>
/// A mob the player can mount and ride. Mounted, the mob is carried under the player, whom the
/// riding movement mode moves, and the rider sits in the pose of riderPose; the mob's own behaviour
/// and its collider rest until the rider leaves.
/// </summary>
public class Rideable : MonoBehaviour
{
    public bool isMounted;

    public RideableHumanConfig riderPose;

    private Transform previousParent;
    private List<(Transform part, Vector3 position, Quaternion rotation)> poseToRestore;

    /// <summary>
    /// Seats the player on the mob and rides it. Leaving a None mode calls it again for the mount
    /// of the mode to return to; then the rider is already seated.
    /// </summary>
    public void Mount()
    {
        if (isMounted)
        {
            return;
        }

        isMounted = true;
        PlayerController player = WorldSupervisor.instance.GetPlayerScript();
        Mob mob = GetComponent<Mob>();
        mob.enabled = false;
        mob.navigator.ForceEndMovement();
        GetComponent<Collider>().enabled = false;
        previousParent = transform.parent;
        transform.SetParent(player.playerObject.transform);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        poseToRestore = new List<(Transform, Vector3, Quaternion)>();
        Transform[] parts = player.playerGraphic.GetComponentsInChildren<Transform>(true);
        foreach (RideableBodyPart bodypart in riderPose.bodyparts)
        {
            foreach (Transform part in parts)
            {
                if (part.name == bodypart.transformName)
                {
                    poseToRestore.Add((part, part.localPosition, part.localRotation));
                    part.localPosition = bodypart.positionOnRide;
                    part.localRotation = bodypart.rotationOnRide;
                }
            }
        }

        player.ChangeMovementType(MovementModeInformation.GetRidingMovementMode(this));
        player.ChangePlayerMode(PlayerMode.GetRidingMode(gameObject));
    }

    /// <summary>
    /// Gets off and walks on.
    /// </summary>
    public void Dismount()
    {
        PlayerController player = WorldSupervisor.instance.GetPlayerScript();
        player.ChangeMovementType(MovementModeInformation.GetSimpleType(MovementMode.Walking));
        player.ChangePlayerMode(new PlayerMode());
    }

    /// <summary>
    /// Leaves the mount without changing the player's movement mode.
    /// </summary>
    public void SoftDismount()
    {
        if (!isMounted)
        {
            return;
        }

        isMounted = false;
        transform.SetParent(previousParent);
        foreach ((Transform part, Vector3 position, Quaternion rotation) in poseToRestore)
        {
            part.localPosition = position;
            part.localRotation = rotation;
        }

        GetComponent<Collider>().enabled = true;
        GetComponent<Mob>().enabled = true;
    }
}
