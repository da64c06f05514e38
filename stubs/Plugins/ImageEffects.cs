// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): src imports the
// namespace but uses no effect from it.
namespace UnityStandardAssets.ImageEffects
{
    // Placeholder: makes `using UnityStandardAssets.ImageEffects;` resolve.
    internal static class ImageEffectsNamespace
    {
    }
}
