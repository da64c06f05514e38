/*
 * Writes the time left on the global resource-refresh timer to a text each frame, as the
 * translated label plus hh:mm:ss.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;

public class MapTimer : MonoBehaviour
{
    public Text mapText;
    void Update()
    {
        // Fractions are floored, e.g. 3725.9 seconds shows 01:02:05.
        int seconds = Mathf.FloorToInt(Manager.Get<TimerManager>().GetTimeLeft("refresh.resources.global"));
        var span = new TimeSpan(0, 0, seconds);
        var translation = Manager.Get<TranslationsManager>().GetText("map.refreshTimer", "Map refresh in: ");
        mapText.text = string.Format("{0} {1:00}:{2:00}:{3:00}", translation, span.Hours, span.Minutes, span.Seconds);
    }
}
