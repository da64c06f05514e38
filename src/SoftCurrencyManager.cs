using Common.Managers;
using UnityEngine;

/// <summary>
/// Keeps the player's coins, saved in PlayerPrefs; the inspector value is the first start's.
/// </summary>
public class SoftCurrencyManager : Manager
{
    private const string PREFS_KEY = "currency.soft";

    public int softCurrency;

    public override void Init()
    {
        softCurrency = PlayerPrefs.GetInt(PREFS_KEY, softCurrency);
    }

    public void OnCurrencyChange(int delta)
    {
        softCurrency += delta;
        PlayerPrefs.SetInt(PREFS_KEY, softCurrency);
    }
}
