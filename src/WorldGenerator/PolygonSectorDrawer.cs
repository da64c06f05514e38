using System.Collections.Generic;
using UnityEngine;

namespace WorldGenerator
{
    /// <summary>
    /// Draws the districts of a sector as flat shapes on the XZ plane, one mesh per district, in sector-texture
    /// pixels (x, y) -> (x, 0, y) under one parent; finds the district at a map point and highlights one.
    /// </summary>
    public class PolygonSectorDrawer : MonoBehaviour
    {
        public Material material;
        public Material selectedMaterial;
        public Dictionary<int, SimplePolygon> polygonsData = new Dictionary<int, SimplePolygon>();
        public int selectedPolygon = -1;

        private readonly Dictionary<int, MeshRenderer> renderers = new Dictionary<int, MeshRenderer>();

        /// <summary>
        /// Builds the district meshes under a new parent placed at worldOffset and returns the parent.
        /// Without fill, only each district's centre is kept (no mesh).
        /// </summary>
        public GameObject DrawSectorPolygons(SimpleSector sector, Vector3 worldOffset, bool fill)
        {
            GameObject parent = new GameObject("SectorPolygons");
            parent.transform.position = worldOffset;
            polygonsData.Clear();
            renderers.Clear();
            foreach (SimplePolygon polygon in sector.polygons)
            {
                polygonsData[polygon.id] = polygon;
                if (!fill || polygon.corners.Count < 3)
                {
                    continue;
                }

                GameObject shape = new GameObject("District" + polygon.id);
                shape.transform.SetParent(parent.transform);
                shape.transform.localPosition = Vector3.zero;
                List<Vector3> vertices = new List<Vector3>();
                List<int> triangles = new List<int>();
                foreach (Vector2i corner in polygon.corners)
                {
                    vertices.Add(new Vector3(corner.x, 0f, corner.y));
                }

                for (int i = 1; i < vertices.Count - 1; i++)
                {
                    triangles.AddRange(new[] { 0, i + 1, i });
                }

                Mesh mesh = new Mesh();
                mesh.SetVertices(vertices);
                mesh.SetTriangles(triangles, 0);
                mesh.RecalculateNormals();
                shape.AddComponent<MeshFilter>().sharedMesh = mesh;
                MeshRenderer meshRenderer = shape.AddComponent<MeshRenderer>();
                meshRenderer.sharedMaterial = material;
                renderers[polygon.id] = meshRenderer;
            }

            return parent;
        }

        /// <summary>
        /// The id of the district whose outline holds the map point (sector-texture pixels), or -1 (the sea).
        /// </summary>
        public int FindPolygonOnCentroidPosition(Vector2 position)
        {
            foreach (KeyValuePair<int, SimplePolygon> pair in polygonsData)
            {
                if (pair.Value.IsInside(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y)))
                {
                    return pair.Key;
                }
            }

            return -1;
        }

        /// <summary>
        /// Draws the district with the selected material and the others with the plain one; -1 selects none.
        /// </summary>
        public void SelectPoly(int polygonId)
        {
            selectedPolygon = polygonId;
            foreach (KeyValuePair<int, MeshRenderer> pair in renderers)
            {
                pair.Value.sharedMaterial = pair.Key == polygonId ? selectedMaterial : material;
            }
        }
    }
}
