using UnityEngine;

namespace TapjoyUnity.Internal
{
    /// <summary>
    /// This is a Unity initialization script for establishing native bindings with both Tapjoy and Unity only for Android.
    /// </summary>
    public sealed class TapjoyUnityInit : MonoBehaviour
    {
#if UNITY_ANDROID
        /// <summary>
        /// This method is called automatically as this class is attached to a GameObject.
        /// </summary>
        void Awake()
        {
            // Install the new bindings.
            ApiBindingAndroid.Install();
        }
#endif
    }
}
