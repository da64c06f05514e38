/*
 * Carries MeshCreator's output until it becomes a Unity Mesh: one vertex list, triangle index
 * lists keyed by colour, and each colour's lowest vertex height. CreateMesh makes one submesh per
 * colour, and GetMaterials returns materials in the same dictionary order, so the two line up when
 * called on unchanged data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WorldGenerator;

public class MeshInformation
{
    public List<Vector3> vertices;
    public Dictionary<Color, List<int>> subtris; // all triangles in one submesh
    public Dictionary<Color, float> minVertices;
    /// <summary>
    /// Shared by all instances: one all-up array per vertex count, returned by reference, so
    /// writing into it changes it for every later caller.
    /// </summary>
    private static Dictionary<int, Vector3[]> upNormals = new Dictionary<int, Vector3[]>();
    public ShadingType shading; // scene shading type e.g. Flat

    public MeshInformation(List<Vector3> vertices, Dictionary<Color, List<int>> subtris, Dictionary<Color, float> minVertices, ShadingType shading)
    {
        this.vertices = vertices;
        this.subtris = subtris;
        this.minVertices = minVertices;
        this.shading = shading;
    }

    /// <summary>
    /// After Clear, CreateMesh returns null, and GetSubtris and GetMaterials no longer have subtris
    /// to read.
    /// </summary>
    public void Clear()
    {
        this.vertices = null;
        this.subtris = null;
        this.minVertices = null;
    }

    public static Vector3[] GetUpNormals(int count)
    {
        if (!upNormals.ContainsKey(count))
        {
            upNormals[count] = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                upNormals[count][i] = Vector3.up;
            }
        }

        return upNormals[count];
    }

    public List<int> GetSubtris(PixelColorsProvider.PixelType type)
    {
        // Returns the indexes filed under that pixel type's colour, or null when no triangle
        // received that colour.
        Color color = PixelColorsProvider.PixelTypeColor((int)type);
        if (subtris.ContainsKey(color))
            return subtris[color];
        else
            return null;
    }

    public Material[] GetMaterials(BiomMaterials materialProvider)
    {
        Material[] returnedMaterials = new Material[subtris.Count];
        int i = 0;
        foreach (KeyValuePair<Color, List<int>> kvp in subtris)
        {
            PixelColorsProvider.PixelType type = PixelColorsProvider.ColorToPixelType(kvp.Key);
            // Colours that map to no pixel type fall back to the OCEAN material.
            if(type == PixelColorsProvider.PixelType.UNASSIGNED)
            {
                type = PixelColorsProvider.PixelType.OCEAN;
            }
            returnedMaterials[i++] = materialProvider.GetBiomMaterial(type);
        }
        return returnedMaterials;
    }

    public Mesh CreateMesh()
    {
        Mesh mesh = new Mesh();
        if(vertices == null)
        {
            return null;
        }

        mesh.SetVertices(vertices);
        mesh.subMeshCount = subtris.Count;

        int i = 0;
        foreach (KeyValuePair<Color, List<int>> kvp in subtris)
        {
            // Submesh i receives the i-th colour in dictionary order.
            mesh.SetTriangles(kvp.Value, i);
            i++;
        }

        // Normal shading recalculates normals from the triangles; any other shading gives every
        // vertex Vector3.up from the shared cache.
        if (shading == ShadingType.Normal)
        {
            mesh.RecalculateNormals();
        }
        else
        {
            mesh.normals = GetUpNormals(mesh.vertices.Length);
        }

        return mesh;
    }

    public List<Vector3> GetBottomVertices()
    {
        int gridSize = (int)Mathf.Sqrt(vertices.Count);
        return null;
    }


    /// <summary>
    /// Gives each vertex the unit face normal of the last listed triangle that uses it, so normals
    /// at shared vertices are not averaged.
    /// </summary>
    private Vector3[] RecalculateNormals(List<Vector3> vertices, int[] triangles)
    {
        Debug.LogError(triangles.Length + " " + vertices.Count);
        Vector3[] results = new Vector3[vertices.Count];
        for (int i = 0; i < triangles.Length; i += 3)
        {
            Vector3 norm = Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]).normalized;
            results[triangles[i]] = norm;
            results[triangles[i + 1]] = norm;
            results[triangles[i + 2]] = norm;
        }

        return results;


    }
}
