/*
 * Builds terrain meshes for a square chunk from a height grid and a colour grid, centred on the
 * origin and spanning size on x and z. Every triangle goes through AddToSubtris, which picks one
 * colour from its three corners, files the triangle's vertex indexes under that colour's submesh
 * and records the colour's lowest height. The results are packed into a MeshInformation.
 * GetStandardGridMesh produces the flat variant, where each triangle has its own vertices and the
 * borders get vertical walls dropping to curtainY. GetStandardClassicalGridMesh shares one vertex
 * per sample so smooth normals can be computed later.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using WorldGenerator;

public class MeshCreator : MonoBehaviour
{
    /// <summary>
    /// Sets the bottom height of the border walls in GetFlatGridWithSubmeshes and of the outer
    /// vertex ring in GetStandardClassicalGridMeshMargins.
    /// </summary>
    private float curtainY = -200f;
    /// <summary>
    /// Returns the mesh built by GetFlatGridWithSubmeshes, which is marked Flat.
    /// </summary>
    public MeshInformation GetStandardGridMesh(float size, float[,] heightData, Color[,] colors, ShadingType shading = ShadingType.Flat)
    {
        return GetFlatGridWithSubmeshes(size, heightData, colors);
    }

    /// <summary>
    /// Maps a vertex coordinate to a colour cell by stepping one back on each axis that is not
    /// already 0, so (3, 0) reads color[2, 0] and (0, 0) reads color[0, 0].
    /// </summary>
    private Color GetColorMargin(Color[,] color, int x, int y)
    {
        if (x != 0)
        {
            x--;
        }

        if (y != 0)
        {
            y--;
        }

        if (x == color.GetLength(0))
        {
            x--;
        }
        if (y == color.GetLength(0))
        {
            y--;
        }
        return color[x, y];
    }

    public MeshInformation GetStandardClassicalGridMesh(float size, float[,] heightData, Color[,] colors)
    {
        // The height grid is treated as square, since only its first dimension sets the vertex
        // count per side. With size 64 and a 65 x 65 grid, step is 1 and vertices run from -32 to
        // 32 on x and z.
        int gridSize = heightData.GetLength(0);
        float step = size / (gridSize - 1);
        float halfSize = size / 2;


        int numbertriangles = (gridSize - 1) * 2 * (gridSize - 1);
        List<Vector3> vertices = new List<Vector3>(gridSize * gridSize);
        int[] triangles = new int[numbertriangles * 3];
        Dictionary<Color, List<int>> subtris = new Dictionary<Color, List<int>>();
        Dictionary<Color, float> minVertices = new Dictionary<Color, float>();

        // Vertices are laid out row by row with x fastest, so sample (x, y) has index y * gridSize
        // + x, which every triangle index below relies on.
        for (int y = 0; y < gridSize; y++)
        {
            for (int x = 0; x < gridSize; x++)
            {
                vertices.Add(new Vector3(step * x - halfSize, heightData[x, y], step * y - halfSize));
            }
        }

        //----------------------------------------------------------------------subtris create

        int currentVertex = 0;
        for (int j = 0; j < gridSize - 1; j++)
        {
            for (int i = 0; i < gridSize - 1; i++)
            {
                // Cells whose row and column parity match split along one diagonal and the others
                // along the opposite one, so the split direction alternates in a checkerboard.
                if ((j % 2 == 0 && i % 2 == 0) || (j % 2 == 1 && i % 2 == 1))
                {

                    triangles[currentVertex + 0] = (gridSize * j) + i;
                    triangles[currentVertex + 1] = (gridSize * j) + 1 + i;
                    triangles[currentVertex + 2] = (gridSize * (j + 1) + i);
                    triangles[currentVertex + 3] = (gridSize * (j + 1) + 1 + i);
                    triangles[currentVertex + 4] = (gridSize * (j + 1) + i);
                    triangles[currentVertex + 5] = (gridSize * j + 1 + i);
                    // Each cell's two triangles are handed to AddToSubtris with the colours of
                    // their corners, which decides the submesh each one joins.
                    AddToSubtris(minVertices, vertices, subtris, GetColorMargin(colors, j + 1, i), GetColorMargin(colors, j + 1, i + 1), GetColorMargin(colors, j, i), gridSize * (j + 1) + i, gridSize * j + 1 + i, gridSize * j + i);
                    AddToSubtris(minVertices, vertices, subtris, GetColorMargin(colors, j, i + 1), GetColorMargin(colors, j + 1, i), GetColorMargin(colors, j + 1, i + 1), gridSize * j + i + 1, gridSize * (j + 1) + i, gridSize * (j + 1) + 1 + i);

                }
                else
                {
                    triangles[currentVertex + 0] = (gridSize * (j + 1)) + 1 + i;
                    triangles[currentVertex + 1] = (gridSize * (j + 1) + i);
                    triangles[currentVertex + 2] = (gridSize * j + i);
                    triangles[currentVertex + 3] = (gridSize * j + 1 + i);
                    triangles[currentVertex + 4] = (gridSize * (j + 1) + i + 1);
                    triangles[currentVertex + 5] = (gridSize * j + i);

                    AddToSubtris(minVertices, vertices, subtris, GetColorMargin(colors, j, i), GetColorMargin(colors, j + 1, i), GetColorMargin(colors, j + 1, i + 1), gridSize * j + i, gridSize * (j + 1) + i, gridSize * (j + 1) + 1 + i);
                    AddToSubtris(minVertices, vertices, subtris, GetColorMargin(colors, j, i), GetColorMargin(colors, j + 1, i + 1), GetColorMargin(colors, j, i + 1), gridSize * j + i, gridSize * (j + 1) + i + 1, gridSize * j + 1 + i);
                }
                currentVertex += 6;
            }
        }

        // Normal shading makes CreateMesh recalculate normals across the shared vertices.
        return new MeshInformation(vertices, subtris, minVertices, ShadingType.Normal);
    }




    /// <summary>
    /// Widens the grid by 2 so a ring of extra vertices at curtainY surrounds the samples, while
    /// inner vertices read heightData one index back.
    /// </summary>
    private MeshInformation GetStandardClassicalGridMeshMargins(float size, float[,] heightData, Color[,] colors)
    {
        int gridSize = heightData.GetLength(0);
        float step = size / (gridSize - 1);
        float halfSize = size / 2;
        gridSize += 2;

        int numbertriangles = (gridSize - 1) * 2 * (gridSize - 1);
        List<Vector3> vertices = new List<Vector3>(gridSize * gridSize);
        int[] triangles = new int[numbertriangles * 3];
        Dictionary<Color, List<int>> subtris = new Dictionary<Color, List<int>>();
        Dictionary<Color, float> minVertices = new Dictionary<Color, float>();
        int x = 0;
        int y = 0;
        bool wentOutOfRange = false;
        for (int j = 0; j < gridSize; j++)
        {
            for (int i = 0; i < gridSize; i++)
            {
                // Margin coordinates are clamped onto the nearest real sample, so each ring vertex
                // sits directly below an edge vertex. For 4 samples the widened row is 6: i = 0
                // and i = 1 both use sample 0, and i = 4 and i = 5 both use sample 3. Only i = 0
                // and i = 5 drop to curtainY.
                y = i;
                if (i == 0)
                {
                    wentOutOfRange = true;
                }
                else if (i == gridSize - 1)
                {
                    wentOutOfRange = true;
                    y -= 2;
                }
                else
                {
                    y--;
                }

                x = j;
                if (j == 0)
                {
                    wentOutOfRange = true;
                }
                else if (j == gridSize - 1)
                {
                    wentOutOfRange = true;
                    x -= 2;
                }
                else
                {
                    x--;
                }
                // The inner-loop sample supplies both the x position and the first heightData
                // index, matching GetStandardClassicalGridMesh.
                vertices.Add(new Vector3(step * y - halfSize, wentOutOfRange ? curtainY : heightData[y, x], step * x - halfSize));
                // Reset for every vertex because the branches above only ever set the flag.
                wentOutOfRange = false;
            }
        }

        //----------------------------------------------------------------------subtris create

        int currentVertex = 0;
        // Applies the same checkerboard triangulation and colour assignment as
        // GetStandardClassicalGridMesh over the widened grid.
        for (int j = 0; j < gridSize - 1; j++)
        {
            for (int i = 0; i < gridSize - 1; i++)
            {
                if ((j % 2 == 0 && i % 2 == 0) || (j % 2 == 1 && i % 2 == 1))
                {

                    triangles[currentVertex + 0] = (gridSize * j) + i;
                    triangles[currentVertex + 1] = (gridSize * j) + 1 + i;
                    triangles[currentVertex + 2] = (gridSize * (j + 1) + i);
                    triangles[currentVertex + 3] = (gridSize * (j + 1) + 1 + i);
                    triangles[currentVertex + 4] = (gridSize * (j + 1) + i);
                    triangles[currentVertex + 5] = (gridSize * j + 1 + i);
                    AddToSubtris(minVertices, vertices, subtris, GetColorMargin(colors, j + 1, i), GetColorMargin(colors, j + 1, i + 1), GetColorMargin(colors, j, i), gridSize * (j + 1) + i, gridSize * j + 1 + i, gridSize * j + i);
                    AddToSubtris(minVertices, vertices, subtris, GetColorMargin(colors, j, i + 1), GetColorMargin(colors, j + 1, i), GetColorMargin(colors, j + 1, i + 1), gridSize * j + i + 1, gridSize * (j + 1) + i, gridSize * (j + 1) + 1 + i);

                }
                else
                {
                    triangles[currentVertex + 0] = (gridSize * (j + 1)) + 1 + i;
                    triangles[currentVertex + 1] = (gridSize * (j + 1) + i);
                    triangles[currentVertex + 2] = (gridSize * j + i);
                    triangles[currentVertex + 3] = (gridSize * j + 1 + i);
                    triangles[currentVertex + 4] = (gridSize * (j + 1) + i + 1);
                    triangles[currentVertex + 5] = (gridSize * j + i);

                    AddToSubtris(minVertices, vertices, subtris, GetColorMargin(colors, j, i), GetColorMargin(colors, j + 1, i), GetColorMargin(colors, j + 1, i + 1), gridSize * j + i, gridSize * (j + 1) + i, gridSize * (j + 1) + 1 + i);
                    AddToSubtris(minVertices, vertices, subtris, GetColorMargin(colors, j, i), GetColorMargin(colors, j + 1, i + 1), GetColorMargin(colors, j, i + 1), gridSize * j + i, gridSize * (j + 1) + i + 1, gridSize * j + 1 + i);
                }
                currentVertex += 6;
            }
        }

        return new MeshInformation(vertices, subtris, minVertices, ShadingType.Normal);
    }

    /// <summary>
    /// Picks the colour of the majority of the three corners. When two corners share a colour that
    /// colour wins, and with three different colours the second corner's colour is used. A first
    /// corner coloured LAKE keeps LAKE only when all three corners are LAKE, so (LAKE, LAKE, A)
    /// goes to A while (A, LAKE, LAKE) goes to LAKE.
    /// </summary>
    private void AddToSubtris(Dictionary<Color, float> minVertices, List<Vector3> vertices, Dictionary<Color, List<int>> subtris, Color color1, Color color2, Color color3, int v1, int v2, int v3)
    {

        // First pass: take the first colour that differs from color1, or color1 if all three
        // match.
        Color subtriColor = color1;
        if (color1 == color2)
        {
            if (color2 != color3)
            {
                subtriColor = color3;
            }
        }
        else
        {
            subtriColor = color2;
        }


        // For any first corner other than LAKE, the choice is replaced by the colour two corners
        // share; with no shared colour, the first-pass result color2 remains.
        if (color1 != PixelColorsProvider.GetColor(PixelColorsProvider.PixelType.LAKE))
        {
            if (color1 == color2 || color1 == color3)
            {
                subtriColor = color1;
            }
            else if (color2 == color3)
            {
                subtriColor = color2;
            }
        }

        if (!subtris.ContainsKey(subtriColor))
        {
            subtris[subtriColor] = new List<int>();
        }
        subtris[subtriColor].Add(v1);
        subtris[subtriColor].Add(v2);
        subtris[subtriColor].Add(v3);
        // Tracks the lowest vertex height seen for each colour across all triangles added to that
        // submesh.
        float min = Mathf.Min(vertices[v1].y, Mathf.Min(vertices[v2].y, vertices[v3].y));

        if (!minVertices.ContainsKey(subtriColor) || minVertices[subtriColor] > min)
        {
            minVertices[subtriColor] = min;
        }
    }


    /// <summary>
    /// Every cell gets six new vertices, three per triangle, so no vertex is shared, and sample (j,
    /// i) sits at x = step * j - halfSize, z = step * i - halfSize. Border cells add six more
    /// vertices per outer side for a vertical wall from the edge heights down to curtainY, coloured
    /// like the cell. For gridSize 3 that is 4 * 6 + 8 * 6 = 72 vertices.
    /// </summary>
    private MeshInformation GetFlatGridWithSubmeshes(float size, float[,] heightData, Color[,] colors)
    {
        int gridSize = heightData.GetLength(0);
        float step = size / (gridSize - 1);
        float halfSize = size / 2;
        Dictionary<Color, List<int>> subtris = new Dictionary<Color, List<int>>();
        List<Vector3> vertices = new List<Vector3>();

        Dictionary<Color, float> minVertices = new Dictionary<Color, float>();

        for (int j = 0; j < gridSize - 1; j++)
        {
            for (int i = 0; i < gridSize - 1; i++)
            {
                // Uses the same checkerboard diagonal choice as the shared-vertex meshes. The six
                // vertices are added first and then referenced by their offsets from the end of
                // the list.
                if ((j % 2 == 0 && i % 2 == 0) || (j % 2 == 1 && i % 2 == 1))
                {
                    vertices.Add(new Vector3(step * j - halfSize, heightData[j, i + 1], step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, i + 1], step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(step * j - halfSize, heightData[j, i], step * i - halfSize));
                    vertices.Add(new Vector3(step * j - halfSize, heightData[j, i], step * i - halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, i + 1], step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, i], step * i - halfSize));
                    // Indexes are taken relative to vertices.Count, so they must be computed right
                    // after their six Add calls and before any other vertex is appended.
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i + 1], colors[j + 1, i + 1], colors[j, i], vertices.Count - 6, vertices.Count - 5, vertices.Count - 4);
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i], colors[j + 1, i + 1], colors[j + 1, i], vertices.Count - 3, vertices.Count - 2, vertices.Count - 1);
                }
                else
                {
                    vertices.Add(new Vector3(step * j - halfSize, heightData[j, i + 1], step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, i], step * i - halfSize));
                    vertices.Add(new Vector3(step * j - halfSize, heightData[j, i], step * i - halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, i], step * i - halfSize));
                    vertices.Add(new Vector3(step * j - halfSize, heightData[j, i + 1], step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, i + 1], step * (i + 1) - halfSize));
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i + 1], colors[j + 1, i], colors[j, i], vertices.Count - 6, vertices.Count - 5, vertices.Count - 4);
                    AddToSubtris(minVertices, vertices, subtris, colors[j + 1, i], colors[j, i + 1], colors[j + 1, i + 1], vertices.Count - 3, vertices.Count - 2, vertices.Count - 1);
                }

                //---------create curtain
                if (j == 0)
                {
                    // Wall along the x = -halfSize edge, under the segment between samples i and i
                    // + 1.
                    vertices.Add(new Vector3(-halfSize, curtainY, step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(-halfSize, heightData[0, i + 1], step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(-halfSize, heightData[0, i], step * i - halfSize));
                    vertices.Add(new Vector3(-halfSize, curtainY, step * i - halfSize));
                    vertices.Add(new Vector3(-halfSize, curtainY, step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(-halfSize, heightData[0, i], step * i - halfSize));
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i + 1], colors[j + 1, i + 1], colors[j, i], vertices.Count - 6, vertices.Count - 5, vertices.Count - 4);
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i], colors[j + 1, i + 1], colors[j + 1, i], vertices.Count - 3, vertices.Count - 2, vertices.Count - 1);
                }
                else if (j == gridSize - 2)
                {
                    // Opposite wall at x = halfSize. Because this is an else-if, a gridSize of 2
                    // gets only the -halfSize wall on this axis.
                    vertices.Add(new Vector3(halfSize, curtainY, step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(halfSize, heightData[gridSize - 1, i + 1], step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(halfSize, heightData[gridSize - 1, i], step * i - halfSize));
                    vertices.Add(new Vector3(halfSize, curtainY, step * i - halfSize));
                    vertices.Add(new Vector3(halfSize, curtainY, step * (i + 1) - halfSize));
                    vertices.Add(new Vector3(halfSize, heightData[gridSize - 1, i], step * i - halfSize));
                    // The indexes are passed in reverse order, flipping the winding relative to
                    // the opposite wall so the two walls face opposite ways.
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i + 1], colors[j + 1, i + 1], colors[j, i], vertices.Count - 4, vertices.Count - 5, vertices.Count - 6);
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i], colors[j + 1, i + 1], colors[j + 1, i], vertices.Count - 1, vertices.Count - 2, vertices.Count - 3);

                }
                //--------create other curtain
                if (i == 0)
                {
                    // Walls along the z edges follow the same pattern, except that here the i == 0
                    // wall uses reversed order and the far wall uses normal order.
                    vertices.Add(new Vector3(step * j - halfSize, curtainY, -halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, 0], -halfSize));
                    vertices.Add(new Vector3(step * j - halfSize, heightData[j, 0], -halfSize));
                    vertices.Add(new Vector3(step * j - halfSize, curtainY, -halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, curtainY, -halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, 0], -halfSize));
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i + 1], colors[j + 1, i + 1], colors[j, i], vertices.Count - 4, vertices.Count - 5, vertices.Count - 6);
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i], colors[j + 1, i + 1], colors[j + 1, i], vertices.Count - 1, vertices.Count - 2, vertices.Count - 3);
                }
                else if (i == gridSize - 2)
                {
                    vertices.Add(new Vector3(step * j - halfSize, curtainY, halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, gridSize - 1], halfSize));
                    vertices.Add(new Vector3(step * j - halfSize, heightData[j, gridSize - 1], halfSize));
                    vertices.Add(new Vector3(step * j - halfSize, curtainY, halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, curtainY, halfSize));
                    vertices.Add(new Vector3(step * (j + 1) - halfSize, heightData[j + 1, gridSize - 1], halfSize));
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i + 1], colors[j + 1, i + 1], colors[j, i], vertices.Count - 6, vertices.Count - 5, vertices.Count - 4);
                    AddToSubtris(minVertices, vertices, subtris, colors[j, i], colors[j + 1, i + 1], colors[j + 1, i], vertices.Count - 3, vertices.Count - 2, vertices.Count - 1);

                }
            }
        }

        // Flat shading makes CreateMesh give every vertex an upward normal instead of
        // recalculating normals.
        return new MeshInformation(vertices, subtris, minVertices, ShadingType.Flat);
    }

    private Vector3 CalculateNormal(Vector3 p1, Vector3 p2, Vector3 p3)
    {
        Vector3 a = p2 - p1;
        Vector3 b = p3 - p1;
        return new Vector3(a.x * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    /// <summary>
    /// Appends one colour entry per vertex of a triangle, which is three per face.
    /// </summary>
    private void AddWhiteFace(List<Color> colorsList)
    {
        for (int w = 0; w < 3; w++)
        {
            colorsList.Add(Color.white);
        }
    }

    private void AddRandomFaceColor(List<Color> colorsList)
    {
        // Draws one random colour per face, each channel from its own narrow range, and repeats it
        // for the face's three vertices.
        Color c = new Color(UnityEngine.Random.Range(0.65f, 0.7f), UnityEngine.Random.Range(0.5f, 0.55f), UnityEngine.Random.Range(0.3f, 0.4f));
        for (int w = 0; w < 3; w++)
        {
            colorsList.Add(c);
        }
    }


}
