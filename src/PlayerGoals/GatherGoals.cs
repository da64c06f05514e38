using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayerGoals
{
    /// <summary>
    /// The gather goals of the districts. A district gets its goal once it is explored (all its
    /// chunks generated): a share of each kind of resource found there. Kept in PlayerPrefs.
    /// </summary>
    [Serializable]
    public class GatherGoals
    {
        /// <summary>
        /// The share of a district's resources of each kind that its goal asks for.
        /// </summary>
        public float neededShare = 0.5f;
        public int goldPerItem = 10;

        [NonSerialized]
        private SerializableDictionary<int, GoalGather> goals;

        private static string GetPrefsKey()
        {
            return "playerGoals.gather";
        }

        public void Load()
        {
            string json = PlayerPrefs.GetString(GetPrefsKey(), string.Empty);
            goals = string.IsNullOrEmpty(json) ? new SerializableDictionary<int, GoalGather>()
                : JsonUtility.FromJson<SerializableDictionary<int, GoalGather>>(json);
        }

        public void Save()
        {
            PlayerPrefs.SetString(GetPrefsKey(), JsonUtility.ToJson(goals));
        }

        /// <summary>
        /// The district's goal; null when it has none and none is made (not to be made, or the
        /// district is not explored yet).
        /// </summary>
        public GoalGather GetGatherGoal(int districtId, bool create)
        {
            if (goals.Contains(districtId))
            {
                return goals[districtId];
            }

            SectorKeeper keeper = WorldSupervisor.instance.sectorKeeper;
            if (!create || !keeper.WasDistrictFullyGenerated(districtId))
            {
                return null;
            }

            GoalGather goal = new GoalGather { goldPerItem = goldPerItem };
            foreach (KeyValuePair<string, int> pair in keeper.GetDistrictResources(districtId))
            {
                goal.neededItems[pair.Key] = Mathf.Max(1, Mathf.FloorToInt(pair.Value * neededShare));
            }

            goals[districtId] = goal;
            Save();
            return goal;
        }

        /// <summary>
        /// Counts an item gathered in the district towards its goal.
        /// </summary>
        public void OnGathered(int districtId, string itemName)
        {
            GoalGather goal = GetGatherGoal(districtId, true);
            if (goal != null && !goal.rewardClaimed)
            {
                goal.OnGathered(itemName);
                Save();
            }
        }
    }
}
