using UnityEngine;

namespace Mobs
{
    /// <summary>
    /// A mob the player can tame by petting it: it is tamed after petsToTame pets. Its indicator is
    /// shown while the player is near it.
    /// </summary>
    public class Pettable : MonoBehaviour
    {
        public bool isTamed;

        public int petsToTame = 5;

        public int pets;

        public GameObject tamedIndicator;

        public void Tame()
        {
            pets++;
            isTamed = pets >= petsToTame;
        }

        public void ShowTamedIndicator()
        {
            tamedIndicator.SetActive(true);
        }

        public void HideTamedIndicator()
        {
            tamedIndicator.SetActive(false);
        }
    }
}
