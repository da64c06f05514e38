/*
 * Supplies the Tapjoy runtime callbacks with a Fyber user id, which here is always an empty
 * string.
 */
using UnityEngine;

namespace TapjoyUnity
{
    /// <summary>
    /// Tapjoy callbacks script; supplies the user id requested by the runtime callbacks.
    /// </summary>
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        public override string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}
