// Stand-in for the camera-shake effect the duck shooting uses on its camera: Init readies it and a shake
// is only counted; the view does not move.
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
    public ShakeModifier shakeModifier;

    public void Init()
    {
        shakeModifier = new ShakeModifier();
    }

    public class ShakeModifier
    {
        public int shakes;

        public void StartShake()
        {
            shakes++;
        }
    }
}
