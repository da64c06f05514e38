// Stand-in for UnityEngine.Mesh: mesh data on the CPU (vertices, normals, per-submesh triangles, bounds).
// RecalculateNormals gives each vertex the area-weighted sum of the normals of its triangles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] vertexData = new Vector3[0];
        private Vector3[] normalData = new Vector3[0];
        private List<int[]> submeshes = new List<int[]> { new int[0] };

        public Bounds bounds { get; set; }

        public int vertexCount => vertexData.Length;

        // The arrays handed out are copies, as in Unity.
        public Vector3[] vertices
        {
            get { return (Vector3[])vertexData.Clone(); }
            set { vertexData = (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])normalData.Clone(); }
            set { normalData = (Vector3[])value.Clone(); }
        }

        // All submeshes one after another.
        public int[] triangles
        {
            get
            {
                List<int> all = new List<int>();
                foreach (int[] submesh in submeshes)
                {
                    all.AddRange(submesh);
                }
                return all.ToArray();
            }
            set
            {
                submeshes = new List<int[]> { (int[])value.Clone() };
                RecalculateBounds();
            }
        }

        public int subMeshCount
        {
            get { return submeshes.Count; }
            set
            {
                while (submeshes.Count > value)
                {
                    submeshes.RemoveAt(submeshes.Count - 1);
                }
                while (submeshes.Count < value)
                {
                    submeshes.Add(new int[0]);
                }
            }
        }

        // Read-only views for the physics stand-in (no copies).
        internal Vector3[] VertexData => vertexData;

        internal List<int[]> Submeshes => submeshes;

        public void SetVertices(List<Vector3> inVertices)
        {
            vertexData = inVertices.ToArray();
            RecalculateBounds();
        }

        public void SetTriangles(List<int> inTriangles, int submesh)
        {
            SetTriangles(inTriangles.ToArray(), submesh);
        }

        public void SetTriangles(int[] inTriangles, int submesh)
        {
            if (submesh < 0 || submesh >= submeshes.Count)
            {
                throw new IndexOutOfRangeException("Mesh.SetTriangles: submesh index out of range");
            }
            submeshes[submesh] = (int[])inTriangles.Clone();
            RecalculateBounds();
        }

        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[vertexData.Length];
            foreach (int[] submesh in submeshes)
            {
                for (int i = 0; i + 2 < submesh.Length; i += 3)
                {
                    int a = submesh[i], b = submesh[i + 1], c = submesh[i + 2];
                    // Unnormalized: its length is twice the triangle's area, which gives the weighting.
                    Vector3 faceNormal = Vector3.Cross(vertexData[b] - vertexData[a], vertexData[c] - vertexData[a]);
                    sums[a] += faceNormal;
                    sums[b] += faceNormal;
                    sums[c] += faceNormal;
                }
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i] = sums[i].normalized;
            }
            normalData = sums;
        }

        public void RecalculateBounds()
        {
            if (vertexData.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = vertexData[0];
            Vector3 max = vertexData[0];
            foreach (Vector3 vertex in vertexData)
            {
                min = Vector3.Min(min, vertex);
                max = Vector3.Max(max, vertex);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
