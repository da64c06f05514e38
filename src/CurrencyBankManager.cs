using Common.Managers;
using UnityEngine;

/// <summary>
/// Keeps the coins the placeables earn until the player collects them, up to the bank's limit.
/// The banked amount is saved in PlayerPrefs.
/// </summary>
public class CurrencyBankManager : Manager
{
    private const string PREFS_KEY = "currency.bank";

    public float bankedReal;
    public float bankLimit;
    public bool limitReached;

    public override void Init()
    {
        OnBankChange(PlayerPrefs.GetFloat(PREFS_KEY, 0f));
    }

    /// <summary>
    /// Adds the amount; the bank holds at most bankLimit.
    /// </summary>
    public void OnBankChange(float amount)
    {
        bankedReal = Mathf.Min(bankedReal + amount, bankLimit);
        limitReached = bankedReal >= bankLimit;
        PlayerPrefs.SetFloat(PREFS_KEY, bankedReal);
    }
}
