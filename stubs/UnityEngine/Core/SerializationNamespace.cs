// Stand-in for the UnityEngine.Serialization namespace: src imports it (StructureGroup, StructureInstanceData,
// StructureSaver) but uses no type from it.
namespace UnityEngine.Serialization
{
    // Placeholder: makes `using UnityEngine.Serialization;` resolve.
    internal static class SerializationNamespace
    {
    }
}
