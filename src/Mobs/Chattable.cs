using UnityEngine;

namespace Mobs
{
    /// <summary>
    /// A mob the player can talk to.
    /// </summary>
    public class Chattable : MonoBehaviour
    {
        public void OnTalkClicked()
        {
            throw new System.NotImplementedException();
        }
    }
}
