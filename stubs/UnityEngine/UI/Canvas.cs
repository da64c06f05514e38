// Stand-in for UnityEngine.Canvas: the root of a UI hierarchy (a screen-space overlay; nothing is drawn).
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }
}
