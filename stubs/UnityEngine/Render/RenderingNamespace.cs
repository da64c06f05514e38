// Stand-in for the UnityEngine.Rendering namespace: src imports it (WaterSolution) but uses no type from it.
namespace UnityEngine.Rendering
{
    // Placeholder: makes `using UnityEngine.Rendering;` resolve.
    internal static class RenderingNamespace
    {
    }
}
