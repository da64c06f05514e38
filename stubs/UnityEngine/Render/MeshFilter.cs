// Stand-in for UnityEngine.MeshFilter: holds the mesh of its GameObject. `mesh` and `sharedMesh` are the same
// instance here (Unity copies a shared mesh on the first `mesh` read; nothing here edits a mesh it reads).
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }
}
