/*
 * Moves item step by step across the XZ plane from InputReader axes, limits how often it moves and
 * keeps it within distanceLimit of origin. When ToggleEditorSaving.buildingOnGrid is set, it uses
 * the coarser grid step and delay and snaps X and Z to multiples of positionRound.
 */
using Common.Utils;
using UnityEngine;

public class GridMovement : MonoBehaviour
{
    public GameObject item;
    public InputReader inputReader;

    public float lastTimeMoved;
    public float moveIncrement = 0.25f;
    public float timeIncrement = 0.005f;

    public float gridMoveInc = 1;
    public float gridTimeInc = 0.1f;
    public float positionRound = 1;

    public Vector3 origin;
    public float distanceLimit;

    void Update()
    {
        if (inputReader == null || item == null) return;
        var moveInc = ToggleEditorSaving.buildingOnGrid ? gridMoveInc : moveIncrement;
        var timeInc = ToggleEditorSaving.buildingOnGrid ? gridTimeInc : timeIncrement;

        // At most one step per timeInc seconds; e.g. with the grid values a held stick moves 1
        // unit every 0.1 s, otherwise 0.25 units every 0.005 s, or once per frame if frames are
        // slower.
        if (Time.time > lastTimeMoved + timeInc)
        {
            var readerInput = inputReader.GetInput();
            if (readerInput == null) return;
            var pos = item.transform.position;
            // Axis values under 0.1 in magnitude are ignored; above that only the sign counts, so
            // a half-tilted stick moves a full step.
            if (Mathf.Abs(readerInput.axisX) > 0.1f)
            {
                pos.x += Mathf.Sign(readerInput.axisX) * moveInc;
            }
            if (Mathf.Abs(readerInput.axisY) > 0.1f)
            {
                pos.z += Mathf.Sign(readerInput.axisY) * moveInc;
            }
            if (ToggleEditorSaving.buildingOnGrid)
            {
                pos.x = RoundPosition.RoundToNearest(pos.x, positionRound);
                pos.z = RoundPosition.RoundToNearest(pos.z, positionRound);
            }

            // Distance is measured on the flat plane; a step ending at or beyond distanceLimit is
            // dropped, but the timer still resets, so the next try waits a full interval.
            var delta = pos.WithY(0).DistanceTo(origin.WithY(0));
            if (delta < distanceLimit)
            {
                item.transform.position = pos;
            }

            lastTimeMoved = Time.time;
        }
    }
}
