// Stand-in for the Tapjoy offer-wall SDK types that src uses: the runtime-callbacks script base class and the
// Android binding installer. There is no Tapjoy service and no Android runtime here.
using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyRuntimeCallbacks : MonoBehaviour
    {
        // The SDK asks for the Fyber user id through this; a game script overrides it. No id by default.
        public virtual string GetFyberUserId()
        {
            return null;
        }
    }
}

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        // Would connect the SDK's Java side to Unity; there is no Android runtime, so nothing is bound.
        public static void Install()
        {
        }
    }
}
