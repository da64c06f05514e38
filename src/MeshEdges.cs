/*
 * Holds the vertex lists for the four sides of a mesh. The constructor keeps the caller's lists
 * rather than copying them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshEdges
{
    public List<Vector3> top;
    public List<Vector3> bottom;
    public List<Vector3> left;
    public List<Vector3> right;

    public MeshEdges(List<Vector3> top, List<Vector3> bottom, List<Vector3> left, List<Vector3> right)
    {
        this.top = top;
        this.bottom = bottom;
        this.left = left;
        this.right = right;
    }
}
