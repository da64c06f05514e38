/*
 * Card for one PlaceableObject in the management menu. Init fills the graphic, resource icons,
 * owned count, value, upgrade label and level stars; shows either the upgradable or the max-level
 * panel; builds one cost row per next-level cost; and wires the click. Refresh re-reads the same
 * placeable and updates those fields in place, reusing the cost rows that Init built.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;

namespace Menu
{
	public class ManagedItem : MonoBehaviour
	{
		public Image placeableGraphic, resourceIcon, levelUpResourceIcon, exclamationIcon;
		public Button button;
		public Text resourceValueText, numberOfItems, upgradeText, levelUpResourceText;
		public PlaceableLevelIndicator levelIndicator;
		public GameObject upgradablePanel, maxUpgradedPanel;
		public GameObject costItemPrefab;
		public Transform costItemsHolder;

		private PlaceableObject placeable;
		private List<UpgradeCostItem> costItems = new List<UpgradeCostItem>();

		public void Init(PlaceableObject placeable, System.Action<PlaceableObject> clickAction)
		{
			this.placeable = placeable;
			placeableGraphic.sprite = placeable.GetCurrentWorldRep().GetIcon();
			placeableGraphic.type = Image.Type.Simple;
			placeableGraphic.preserveAspect = true;

			resourceIcon.sprite = placeable.resourceType.resourceIcon;
			resourceIcon.type = Image.Type.Simple;
			resourceIcon.preserveAspect = true;

			levelUpResourceIcon.sprite = placeable.resourceType.resourceIcon;
			levelUpResourceIcon.type = Image.Type.Simple;
			levelUpResourceIcon.preserveAspect = true;

			numberOfItems.text = "x" + placeable.currentOwned;
			resourceValueText.text = "" + placeable.resourceValue;
			upgradeText.text = Manager.Get<TranslationsManager>().GetText("manage.upgrade", "UPGRADE").ToUpper();
			levelUpResourceText.text = "+";

			levelIndicator.SetMaxLevel(placeable.maxLevel);
			levelIndicator.SetLevel(placeable.currentLevel);

			// Below max level only the upgradable panel shows, and at max only the max panel; a
			// level above max would hide both.
			upgradablePanel.SetActive(placeable.currentLevel < placeable.maxLevel);
			maxUpgradedPanel.SetActive(placeable.currentLevel == placeable.maxLevel);


			CreateCostItems(placeable.GetCostsForNextLevel());

			// Each Init adds one more listener, so calling it twice would run clickAction twice
			// per click.
			button.onClick.AddListener(() =>
			{
				clickAction(placeable);
			});
		}

		private void CreateCostItems(List<PlaceableUpgradeCost> costs)
		{
			// Rows are added to costItems in cost order, so Refresh can match them to costs by
			// index.
			foreach (var cost in costs)
			{
				var instance = Instantiate(costItemPrefab, costItemsHolder);
				var item = instance.GetComponent<UpgradeCostItem>();
				this.costItems.Add(item);

				item.resourceIcon.sprite = cost.item.GetImageRep();
				item.resourceCostText.text = "" + cost.cost;
			}
		}

		public void Refresh()
		{
			levelIndicator.SetMaxLevel(placeable.maxLevel);
			levelIndicator.SetLevel(placeable.currentLevel);
			numberOfItems.text = "x" + placeable.currentOwned;
			resourceValueText.text = "" + placeable.resourceValue;
			levelUpResourceText.text = "+";
			upgradablePanel.SetActive(placeable.currentLevel < placeable.maxLevel);
			maxUpgradedPanel.SetActive(placeable.currentLevel == placeable.maxLevel);


			List<PlaceableUpgradeCost> costs = placeable.GetCostsForNextLevel();

			// Only the first min(costItems.Count, costs.Count) rows are updated: with 3 rows and 2
			// costs, rows 0 and 1 change and row 2 keeps its old values, while costs beyond the
			// row count are not shown.
			for (int i = 0; i < costItems.Count && i < costs.Count; i++)
			{
				costItems[i].resourceIcon.sprite = costs[i].item.GetImageRep();
				costItems[i].resourceCostText.text = "" + costs[i].cost;
			}
		}
	}
}
