using UnityEngine;

namespace Common.Managers
{
    /// <summary>
    /// Names the game this client plays; the world's seed resource and its saves live in a
    /// folder of that name.
    /// </summary>
    public class ConnectionInfoManager : Manager
    {
        public string gameName = "Primordial";
    }
}
