using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Holds the UI canvas; the states' connectors are its children.
    /// </summary>
    public class CanvasManager : Manager
    {
        /// <summary>
        /// The canvas the connectors live under.
        /// </summary>
        public Canvas canvas;
    }
}
