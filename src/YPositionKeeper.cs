/*
 * Each frame casts rays down from local sample points and moves the object vertically: upward by
 * upSpeed while any ray misses, otherwise onto the highest hit when keepAtGround is set, and never
 * above the world height limit.
 */
using System.Collections.Generic;
using Common;
using Common.Utils;
using Rust.Ai;
using Rust.Grid;
using UnityEngine;

public class YPositionKeeper : MonoBehaviour
{
    public List<Vector3> raycastPoints = new List<Vector3>() {Vector3.zero};
    public float heightLimit = 250f;
    public float height = 5f;
    public float lowestValue = float.MinValue;
    public bool keepAtGround = true;
    public float upSpeed = 0.1f;
    
    private Bounds bounds;

    private void Start()
    {
        heightLimit = WorldSupervisor.instance.worldConfig.limitHeight;
        // Bounds are taken once here and reused every frame.
        bounds = gameObject.MaximumBounds();
    }

    private void PerformRaycasts(out float highest, out bool hittedAll)
    {
        highest = float.MinValue;
        hittedAll = true;
        // Reset every frame; it ends as the largest hit distance among the rays.
        lowestValue = float.MinValue;
        foreach (var posAroundCenter in raycastPoints)
        {
            var pos = transform.TransformPoint(posAroundCenter);
            // Rays start at each sample point and reach 300 units down, against the furniture
            // mask.
            if (Physics.Raycast(pos, Vector3.down, out var hit, 300f, LayerConst.GetFurnitureMask()))
            {
                if (hit.point.y > highest)
                {
                    highest = hit.point.y;
                }
                if (hit.distance > lowestValue)
                {
                    lowestValue = hit.distance;
                }
            }
            else
            {
                hittedAll = false;
            }
        }
    }

    private void ChangeTargetPosition(bool hittedAll, float highest)
    {
        if (transform.position.y > heightLimit)
        {
            // Clamped just below the limit, by upSpeed, before the other moves.
            transform.position = transform.position.WithY(heightLimit - upSpeed);
        }

        if (!hittedAll)
        {
            transform.position = transform.position.Add(0f, upSpeed, 0f);
        }
        else if (keepAtGround)
        {
            // Example: highest hit 10, bounds center y 1, extents y 1 and height 5 give y = 10 - 1
            // + 1 + 5 = 15.
            transform.position = transform.position.WithY(highest - bounds.center.y + bounds.extents.y) +
                                 new Vector3(0f, height, 0f);
        }
    }

    private void Update()
    {
        PerformRaycasts(out var highest, out var hittedAll);
        ChangeTargetPosition(hittedAll, highest);
    }
}
