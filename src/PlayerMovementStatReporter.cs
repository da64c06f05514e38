/*
 * Records which world districts the player has stood in and keeps the list in PlayerPrefs. Every
 * five seconds it maps the player's position to a chunk and then to a district, adds any unseen
 * district, and advances a stored milestone index when the visited count reaches the next tier,
 * reporting that tier to the stats manager.
 */
using Common.Managers;
using PlayerMovement;
using ProcGenWorld;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovementStatReporter : MonoBehaviour
{
    List<int> _districtsVisited;
    public List<int> districtsVisited
    {
        // Loads on first access; the loader stores the list in the backing field, so later reads
        // reuse the same list.
        get { return _districtsVisited ?? LoadDistrictsVisited(); }
    }

    ChunkIndex lastChunk;

    float currentTime;
    float timeBetweenChecks = 5;
    int[] visitedTiers = new int[]{ 5, 20, 50 };
    int currentVisitedTierIndex
    {
        // -1 means no tier has been reached yet, so the first milestone checked is
        // visitedTiers[0].
        get { return PlayerPrefs.GetInt("current.visited.distric.tier", -1); }
        set
        {
            PlayerPrefs.SetInt("current.visited.distric.tier", value);
            PlayerPrefs.Save();
        }
    }

    private void Update()
    {
        TryUpdateStatsManager();
    }

    List<int> LoadDistrictsVisited()
    {
        string values = PlayerPrefs.GetString("Districts Visited", string.Empty);
        _districtsVisited = new List<int>();

        if (values.IsNOTNullOrEmpty())
        {
                _districtsVisited = Newtonsoft.Json.JsonConvert.DeserializeObject<List<int>>(values);
        }

        return _districtsVisited;
    }

    void SaveDistrictsVisited()
    {
        PlayerPrefs.SetString("Districts Visited", Newtonsoft.Json.JsonConvert.SerializeObject(_districtsVisited));
    }

    void TryUpdateStatsManager()
    {
        currentTime += Time.deltaTime;

        if (currentTime >= timeBetweenChecks)
        {
            currentTime = 0;
            var chunk = ChunkIndex.GetFromPosition(transform.position, WorldSupervisor.instance.worldConfig.sizeOfChunk);
            if (chunk != lastChunk)
            {
                lastChunk = chunk;
            }

            int district = WorldSupervisor.instance.sectorKeeper.GetDistrictFromChunkAndPosition(lastChunk, transform.position);
            if (!districtsVisited.Contains(district))
            {
                districtsVisited.Add(district);
                SaveDistrictsVisited();
            }

            // Example: with index -1 and five districts, visitedTiers[0] = 5 is reached, so the
            // index moves to 0 and 5 is reported; at index 2 there is no further tier.
            if (currentVisitedTierIndex < visitedTiers.Length - 1 && districtsVisited.Count >= visitedTiers[currentVisitedTierIndex + 1])
            {
                currentVisitedTierIndex++;
                Manager.Get<StatsManager>().LowpolyDistrictsVisited(visitedTiers[currentVisitedTierIndex], Manager.Get<SoftCurrencyManager>().softCurrency, 0);
            }
        }
    }
}
