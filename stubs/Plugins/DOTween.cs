// Stand-in for the DOTween plug-in's namespaces (DG.Tweening, DG.Tweening.Plugins): src imports them but uses
// no type from them, so each holds only a placeholder that makes the namespace exist.
namespace DG.Tweening
{
    // Placeholder: makes `using DG.Tweening;` resolve.
    internal static class DOTweenNamespace
    {
    }
}

namespace DG.Tweening.Plugins
{
    // Placeholder: makes `using DG.Tweening.Plugins;` resolve.
    internal static class DOTweenPluginsNamespace
    {
    }
}
