/*
 * Computes income per second from owned placeables and pays it into the currency bank, both live
 * and for time spent away. AddIncome restarts the passiveIncome timer and pays the current rate.
 * SaveIncome stores the rate with a timestamp in PlayerPrefs, and LoadIncome pays that rate
 * multiplied by the time elapsed since.
 */
using Common.Managers;
using Common.Utils;
using System.Collections.Generic;
using UnityEngine;

public class PassiveIncomeController
{
    [System.Serializable]
    public class SavedIncome
    {
        public float incomePerSecond;
        public double savedTimeStamp;
    }
    public const string INCOME_PREFS_KEY = "Passive.income.saved.";
    public List<PlaceableObject> objectsToEvaluate;

    public PassiveIncomeController(List<PlaceableObject> list)
    {
        objectsToEvaluate = list;
    }
    private float _incomePerSecond;
    /// <summary>
    /// Recomputed on every read, so each access runs Evaluate and queries the model manager again.
    /// </summary>
    public float incomePerSecond
    {
        get
        {
            return Evaluate();
        }
    }
    /// <summary>
    /// Sums currentOwned × resourceValue × earningPowerMultiplier over the list, then scales by the
    /// configured earning power per second; e.g. 3 owned at value 4 with multiplier 1.5 give 18
    /// before scaling, and an empty list gives 0.
    /// </summary>
    public float Evaluate()
    {
        float value = 0;
        foreach (var placeable in objectsToEvaluate)
        {
            value += placeable.currentOwned * placeable.resourceValue * placeable.resourceType.earningPowerMultiplier;
        }
        _incomePerSecond = value * Manager.Get<ModelManager>().placeableSettings.GetEarningPowerPerSecond();
        return _incomePerSecond;
    }
    public void AddIncome()
    {
        Manager.Get<TimerManager>().SetTimer("passiveIncome", 1, false, true);
        if (Manager.Contains<CurrencyBankManager>())
        {
            Manager.Get<CurrencyBankManager>().OnBankChange(Evaluate());
        }
    }
    public void LoadIncome()
    {
        var incomeValue = 0f;
        var savedJsonString = PlayerPrefs.GetString(INCOME_PREFS_KEY);
        if (savedJsonString.IsNOTNullOrEmpty())
        {
            var data = JsonUtility.FromJson<SavedIncome>(savedJsonString);
            // A saved timestamp later than the current one gives 0 rather than a deduction.
            var timeDifference = Mathf.Clamp((float)(Misc.GetTimeStampDouble() - data.savedTimeStamp), 0, float.MaxValue);
            incomeValue = timeDifference * data.incomePerSecond;
        }
        if (Manager.Contains<CurrencyBankManager>())
        {
            Manager.Get<CurrencyBankManager>().OnBankChange(incomeValue);
        }
    }
    public void SaveIncome()
    {
        var data = new SavedIncome()
        {
            incomePerSecond = incomePerSecond,
            savedTimeStamp = Misc.GetTimeStampDouble()
        };
        PlayerPrefs.SetString(INCOME_PREFS_KEY, JsonUtility.ToJson(data));
        PlayerPrefs.Save();
    }
}
