using System;
using System.Collections.Generic;
using Common.Managers;
using Equipment;
using UnityEngine;

namespace PlayerGoals
{
    /// <summary>
    /// The gather goal of a district: the items to gather there, what was gathered, and the gold
    /// it pays once when it is reached.
    /// </summary>
    [Serializable]
    public class GoalGather
    {
        public SerializableDictionary<string, int> needed = new SerializableDictionary<string, int>();
        public SerializableDictionary<string, int> gathered = new SerializableDictionary<string, int>();
        public int goldPerItem;
        public bool rewardClaimed;

        public Dictionary<string, int> neededItems
        {
            get { return needed.GetDict(); }
        }

        public Dictionary<string, int> progress
        {
            get { return gathered.GetDict(); }
        }

        /// <summary>
        /// Counts a gathered item, if the goal asks for it.
        /// </summary>
        public void OnGathered(string itemName)
        {
            if (neededItems.ContainsKey(itemName))
            {
                progress.AddToValueOrCreate(itemName, 1);
            }
        }

        /// <summary>
        /// The share of the needed items gathered, 0..1.
        /// </summary>
        public float GetProgress()
        {
            int all = 0;
            int done = 0;
            foreach (KeyValuePair<string, int> pair in neededItems)
            {
                all += pair.Value;
                done += Mathf.Min(pair.Value, progress.GetValue(pair.Key, 0));
            }

            return all == 0 ? 0f : (float)done / all;
        }

        public bool IsReadyForClaim()
        {
            return !rewardClaimed && neededItems.Count > 0 && GetProgress() >= 1f;
        }

        public int GoldReward()
        {
            int count = 0;
            foreach (int value in neededItems.Values)
            {
                count += value;
            }

            return count * goldPerItem;
        }

        /// <summary>
        /// Pays the reward, once.
        /// </summary>
        public void Claim()
        {
            if (!IsReadyForClaim())
            {
                return;
            }

            rewardClaimed = true;
            Manager.Get<ItemManager>().playerGoals.Save();
            Manager.Get<SoftCurrencyManager>().OnCurrencyChange(GoldReward());
        }
    }
}
