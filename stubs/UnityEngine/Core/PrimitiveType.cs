// Stand-in for UnityEngine.PrimitiveType and the meshes GameObject.CreatePrimitive gives: Unity's unit quad
// (centred on the origin in the local XY plane, facing -Z) and unit cube (centred on the origin).
namespace UnityEngine
{
    public enum PrimitiveType
    {
        Cube = 3,
        Quad = 5,
    }

    internal static class PrimitiveMeshes
    {
        internal static Mesh Create(PrimitiveType type)
        {
            Mesh mesh = new Mesh();
            mesh.name = type.ToString();
            if (type == PrimitiveType.Quad)
            {
                mesh.vertices = new[]
                {
                    new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f),
                    new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f),
                };
                mesh.normals = new[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back };
                mesh.triangles = new[] { 0, 3, 1, 3, 0, 2 };
                return mesh;
            }
            // Six faces of four vertices each; for normal n and side u, v = u x n keeps the front face outside.
            Vector3[] normals = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
            Vector3[] vertices = new Vector3[24];
            Vector3[] vertexNormals = new Vector3[24];
            int[] triangles = new int[36];
            for (int f = 0; f < 6; f++)
            {
                Vector3 n = normals[f];
                Vector3 u = n.x != 0f ? Vector3.forward : Vector3.right;
                Vector3 v = Vector3.Cross(u, n);
                Vector3 c = n * 0.5f;
                vertices[f * 4] = c - u * 0.5f - v * 0.5f;
                vertices[f * 4 + 1] = c + u * 0.5f - v * 0.5f;
                vertices[f * 4 + 2] = c - u * 0.5f + v * 0.5f;
                vertices[f * 4 + 3] = c + u * 0.5f + v * 0.5f;
                int[] quad = { 0, 3, 1, 3, 0, 2 };
                for (int i = 0; i < 6; i++)
                {
                    triangles[f * 6 + i] = f * 4 + quad[i];
                }
                for (int i = 0; i < 4; i++)
                {
                    vertexNormals[f * 4 + i] = n;
                }
            }
            mesh.vertices = vertices;
            mesh.normals = vertexNormals;
            mesh.triangles = triangles;
            return mesh;
        }
    }
}
