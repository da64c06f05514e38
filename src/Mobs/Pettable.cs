using UnityEngine;

namespace Mobs
{
    /// <summary>
    /// A mob the player can tame by petting it.
    /// </summary>
    public class Pettable : MonoBehaviour
    {
        public bool isTamed;

        public void Tame()
        {
            throw new System.NotImplementedException();
        }

        public void ShowTamedIndicator()
        {
            throw new System.NotImplementedException();
        }

        public void HideTamedIndicator()
        {
            throw new System.NotImplementedException();
        }
    }
}
