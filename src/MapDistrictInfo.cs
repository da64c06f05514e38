/*
 * Fills the map's district panel with the gather goal of the selected district. Selecting a
 * district rebuilds the resource list, toggles the gift widgets or the unexplored marker, and
 * replaces the claim notification on the gift button's parent. The goal in currentGoal is shared
 * by the claim button, the progress display and the gift popup flow, so it must be refreshed by
 * InitResources before those read it.
 */
using Common.Managers;
using Equipment;
using Menu;
using PlayerGoals;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapDistrictInfo : MonoBehaviour
{
    public Text text;
    public GameObject resourcePrefab;
    public GameObject resourcesParent;
    public GameObject notExplored;
    private int selectedDistrict;

    /// <summary>
    /// Resource entries made by the last InitResources call, destroyed on the next one.
    /// </summary>
    private List<GameObject> generatedItems = new List<GameObject>();

    public Button giftProgressButton;
    public Image giftProgressImage;
    public Text giftProgressText;

    public GoalGather currentGoal;

    public void InitClaimButton(Action<GoalGather> onClaim)
    {
        // The lambda reads currentGoal at click time, so it passes the goal of whichever district
        // is shown then; each call adds another listener.
        giftProgressButton.onClick.AddListener(() => { onClaim(currentGoal); });
    }

    public void OnPolygonSelected(int districtId)
    {
        Debug.LogFormat("Selected {0} district", districtId);
        // A repeat selection of the same district leaves the panel and notification untouched.
        if (selectedDistrict == districtId)
            return;
       
        var child = giftProgressButton.transform.parent.gameObject;
        selectedDistrict = districtId;
        // Runs before the notification check so currentGoal belongs to the new district.
        InitResources(districtId);
        // Notifications are keyed by the parent's instance id, so the old district's one is
        // removed before a new one may be added.
        Manager.Get<UINotificationManager>().DestroyNotificationAt(child.GetInstanceID());
        if (currentGoal != null) {
            Manager.Get<UINotificationManager>().TryToAddNotification(string.Format("map.claim.{0}", selectedDistrict), child.GetComponent<RectTransform>(), new Vector2(0.9f, 0.75f), true);
        }
    }

    private void OnEnable()
    {
        // The map opens: it shows the selected district afresh.
        selectedDistrict = -1;
    }

    public void DestroyNotification()
    {
        var child = giftProgressButton.transform.parent.gameObject;
        Manager.Get<UINotificationManager>().DestroyNotificationAt(child.GetInstanceID());
    }

    public void InitResources(int districtId)
    {
        // Clearing first keeps entries from stacking up across selections.
        generatedItems.ForEach(item => Destroy(item));
        generatedItems.Clear();
        
        currentGoal = Manager.Get<ItemManager>().playerGoals.GetGatherGoal(districtId, true);

        if (currentGoal != null)
        {
            resourcesParent.SetActive(true);

            notExplored.SetActive(false);
            ActivateGift(true);

            var neededItems = currentGoal.neededItems;
            var progress = currentGoal.progress;

            // An empty goal shows the unexplored marker and hides the gift widgets, but
            // SetProgress still runs below.
            if (neededItems.Count == 0)
            {
                ActivateUnexplored();
            }

            foreach (var pair in neededItems)
            {
                var item = CreateItem(pair, progress);
                generatedItems.Add(item);
            }
            
            SetProgress();
        }
        else
        {
            ActivateUnexplored();
        }

    }

    public void SetProgress()
    {
        // Rounds up, e.g. progress 0.421 shows "43%"; needs a non-null currentGoal.
        giftProgressText.text = string.Format("{0}%", Mathf.CeilToInt(currentGoal.GetProgress() * 100));
        if (currentGoal.rewardClaimed)
        {
            // A claimed reward replaces the percentage text, while the fill below still shows
            // progress.
            giftProgressText.text = Manager.Get<TranslationsManager>().GetText("resources.reward.claimed", "CLAIMED");
        }
        giftProgressImage.fillAmount = currentGoal.GetProgress();
    }

    private GameObject CreateItem(KeyValuePair<string, int> pair, Dictionary<string, int> gatheredThings)
    {
        var result = UnityEngine.Object.Instantiate(resourcePrefab);
        
        var bagItem = result.GetComponent<BagItem>();
        int gathered = 0;
        // A resource missing from progress leaves gathered at 0.
        gatheredThings.TryGetValue(pair.Key, out gathered);
        // The count is capped at the need, e.g. 12 gathered of 10 shows "10/10".
        bagItem.Init(Manager.Get<ItemManager>().itemContrainer.GetResourceSprite(pair.Key), pair.Key, string.Format("{0}/{1}", Mathf.Min(gathered, pair.Value), pair.Value));
        bagItem.transform.SetParent(resourcesParent.transform);
        // Resets the scale, which SetParent may alter.
        bagItem.transform.localScale = Vector3.one;
        return result;
    }

    private void ActivateUnexplored()
    {
        resourcesParent.SetActive(false);
        ActivateGift(false);
        notExplored.SetActive(true);
    }

    private void ActivateGift(bool enabled)
    {
        giftProgressButton.gameObject.SetActive(enabled);
        giftProgressImage.gameObject.SetActive(enabled);
        giftProgressText.gameObject.SetActive(enabled);
    }

    private void ClaimPopupAction()
    {
        // Opens the popup only for a goal that is ready to claim.
        if (currentGoal == null || !currentGoal.IsReadyForClaim())
            return;

        TranslationsManager manager = Manager.Get<TranslationsManager>();
        string goldText = string.Format(manager.GetText("gift.claim", "Claim {0}"), currentGoal.GoldReward());
        // Runs when the popup finishes: pops the gift state, claims, then redraws the progress
        // text and fill.
        Action afterAction = () =>
        {
            Manager.Get<StateMachineManager>().PopState();
            currentGoal.Claim();
            SetProgress();
        };
        Manager.Get<StateMachineManager>().PushState<GiftState>(new GiftStartParam(afterAction, goldText));
    }
}
