/*
 * Builds one counter row per main resource in the world config at Start, then each frame writes
 * the player's count of each resource, looked up by item name.
 */
using Common.Managers;
using Equipment;
using Menu;
using UnityEngine;

public class ResourceIndicator : MonoBehaviour
{
	public GameObject resourceItemPrefab;

	UpgradeCostItem[] resourceCounters;

	// Use this for initialization
	void Start()
	{
		resourceCounters = new Menu.UpgradeCostItem[WorldSupervisor.instance.worldConfig.mainResources.Length];
		for (int i = 0; i < WorldSupervisor.instance.worldConfig.mainResources.Length; i++)
		{
			GameObject instance = Instantiate(resourceItemPrefab, transform);
			UpgradeCostItem item = instance.GetComponent<UpgradeCostItem>();
			// resourceCounters shares indices with mainResources, which Update relies on to pair
			// each row with its resource.
			resourceCounters[i] = item;
			item.resourceIcon.sprite = WorldSupervisor.instance.worldConfig.mainResources[i].GetImageRep();
		}
	}

	// Update is called once per frame
	void Update()
	{
		for (int i = 0; i < resourceCounters.Length; i++)
		{
			resourceCounters[i].resourceCostText.text = "" + Manager.Get<ItemManager>().playerItems.ItemCount(WorldSupervisor.instance.worldConfig.mainResources[i].itemName);
		}
	}
}
