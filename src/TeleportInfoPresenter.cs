/*
 * Shows the player's teleport scroll count and a hint text on the map, and forwards button clicks
 * with that count. The count is read from the item manager on every access, so each refresh and
 * click sees the current number. With no scrolls, the hint offers an ad reward sized by the
 * "teleports" config.
 */
using Common.Managers;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TeleportInfoPresenter : MonoBehaviour
{
    public Text teleportNumber;
    public Text teleportText;
    public Image teleportImage;
    public Button teleportButton;

    public static int teleportNum
    {
        get { return Manager.Get<Equipment.ItemManager>().playerItems.ItemCount("scroll.teleportation"); }
    }

    public static int buyCount
    {
        // Casting truncates the config value toward zero.
        get { return (int) Manager.Get<ModelManager>().adRewardsSettings.GetConfigForName("teleports").value; }
    }

    private void Start()
    {
        // Passing -1 means no biome, so only the base hint is set.
        Refresh(-1);
    }

    public void InitTeleportButton(Action<int> onTeleportButtonClick)
    {
        // The count is read at click time, not when the listener is added.
        teleportButton.onClick.AddListener(() => { onTeleportButtonClick(teleportNum); });
    }

    public void OnBiomSelected()
    {
        if (teleportNum > 0) {
            teleportText.text = Manager.Get<TranslationsManager>().GetText("map.teleport.selected", "Tap here to teleport!");
        }
    }

    public void Refresh(int biomSelected)
    {
        if(teleportNum > 0)
        {
            teleportText.text = Manager.Get<TranslationsManager>().GetText("map.teleport", "Tap anywhere to teleport");
        }
        else
        {
            teleportText.text = string.Format(Manager.Get<TranslationsManager>().GetText("map.teleport.ads", "Watch ad to get {0} teleports"), buyCount);
        }
        // A selected biome replaces the base hint only when teleports remain; otherwise the ad
        // offer stays.
        if(biomSelected >= 0)
        {
            OnBiomSelected();
        }
        teleportNumber.text = teleportNum.ToString();
    }
}
