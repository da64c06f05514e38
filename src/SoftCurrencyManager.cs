using Common.Managers;

/// <summary>
/// Keeps the player's coins.
/// </summary>
public class SoftCurrencyManager : Manager
{
    public int softCurrency;

    public void OnCurrencyChange(int delta)
    {
        throw new System.NotImplementedException();
    }
}
