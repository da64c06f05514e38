using UnityEngine;

namespace Common.GameUI
{
    /// <summary>
    /// The on-screen movement stick. A finger moved by radius screen pixels from where it
    /// pressed the stick gives full deflection.
    /// </summary>
    public class AnalogController : MonoBehaviour
    {
        public float radius = 100f;
    }
}
