// Stand-in for the Tapjoy offer-wall SDK types that src uses: the runtime-callbacks script base class and the
// Android binding installer. There is no Tapjoy service and no Android runtime here: at start the callbacks
// script is asked for the Fyber user id, as the SDK does when it connects, and what it was asked is logged.
using UnityEngine;

namespace TapjoyUnity
{
    public class TapjoyRuntimeCallbacks : MonoBehaviour
    {
        private void Start()
        {
            Debug.Log("Tapjoy: connect asked; Fyber user id \"" + GetFyberUserId() + "\"");
        }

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
            Debug.Log("Tapjoy: Android bindings install asked");
        }
    }
}
