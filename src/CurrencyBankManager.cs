using Common.Managers;

/// <summary>
/// Keeps the coins the placeables earn until the player collects them, up to the bank's limit.
/// </summary>
public class CurrencyBankManager : Manager
{
    public float bankedReal;
    public float bankLimit;
    public bool limitReached;

    public void OnBankChange(float amount)
    {
        throw new System.NotImplementedException();
    }
}
