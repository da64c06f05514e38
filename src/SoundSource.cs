/*
 * The player's sound effects. Stand-in for their playback (no audio here): it logs the effect
 * played and keeps its name.
 */
using UnityEngine;

public class SoundSource : MonoBehaviour
{
    public string lastEffect;

    public void PlayEffect(string effectName)
    {
        lastEffect = effectName;
        Debug.Log("sound: " + effectName);
    }
}
