// Stand-in for the game's analytics: it sends nothing. It holds the reporters the game asks for,
// and they only keep what they are told.
using System.Collections.Generic;
using BrarimexCommon;

namespace Common.Managers
{
    /// <summary>
    /// Analytics manager; gives access to its stat reporters.
    /// </summary>
    public class StatsManager : Manager
    {
        /// <summary>
        /// The stat reporters.
        /// </summary>
        private readonly List<object> reporters = new List<object> { new FPSStatReporter() };

        /// <summary>
        /// Finds the reporter of type T; false when there is none.
        /// </summary>
        public bool TryToGetReporter<T>(out T reporter) where T : class
        {
            foreach (object candidate in reporters)
            {
                reporter = candidate as T;
                if (reporter != null)
                {
                    return true;
                }
            }

            reporter = null;
            return false;
        }

        /// <summary>
        /// Reports the tier of visited districts the player has reached; the stand-in logs it.
        /// </summary>
        public void LowpolyDistrictsVisited(int tierReached, int softCurrency, int unused)
        {
            UnityEngine.Debug.Log("stats: LowpolyDistrictsVisited tier " + tierReached + ", soft currency " + softCurrency);
        }

        /// <summary>
        /// Reports that a passive placeable was placed in the world; the stand-in sends nothing.
        /// </summary>
        public void PassivePlaceablePlaced()
        {
        }

        /// <summary>
        /// Reports a teleport from the map; the stand-in logs it.
        /// </summary>
        public void TeleportUsed(int polygonId, string biomName, bool toBase, int softCurrency)
        {
            UnityEngine.Debug.Log("stats: TeleportUsed district " + polygonId + ", biome " + biomName + (toBase ? ", to base" : "") + ", soft currency " + softCurrency);
        }

        /// <summary>
        /// Reports a claimed district reward; the stand-in logs it.
        /// </summary>
        public void MapRewardClaimed(int softCurrency, int goldReward)
        {
            UnityEngine.Debug.Log("stats: MapRewardClaimed " + goldReward + " gold, soft currency " + softCurrency);
        }

        /// <summary>
        /// Reports a finished minigame round; the stand-in logs it.
        /// </summary>
        public void LowpolyMinigameFinished(string minigameId, bool won, int softCurrency, int ticketCost)
        {
            UnityEngine.Debug.Log("stats: LowpolyMinigameFinished " + minigameId + (won ? " won" : " lost") + ", soft currency "
                + softCurrency + ", ticket " + ticketCost);
        }
    }
}
