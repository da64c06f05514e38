namespace Menu
{
    using System.Collections.Generic;
    using System.Linq;
    using Common.Managers;
    using Common.Managers.States.UI;
    using Equipment;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The UI of the list of built placeables: a ManagedItem for each, whose click upgrades it
    /// when the bag holds the upgrade's costs.
    /// </summary>
    public class ManagedStateConnector : UIConnector
    {
        public GameObject managedItemPrefab;
        public Transform itemsHolder;
        public GameObject eventEater;
        public Button closeButton;

        private readonly List<ManagedItem> items = new List<ManagedItem>();

        private void Awake()
        {
            closeButton.onClick.AddListener(() => Manager.Get<StateMachineManager>().PopState());
        }

        public void Init(List<PlaceableObject> placeables)
        {
            items.ForEach(item => Destroy(item.gameObject));
            items.Clear();
            foreach (PlaceableObject placeable in placeables)
            {
                GameObject instance = Instantiate(managedItemPrefab, itemsHolder);
                instance.name = placeable.placeableName;
                ManagedItem item = instance.GetComponent<ManagedItem>();
                item.Init(placeable, Upgrade);
                items.Add(item);
            }
        }

        public void EnableEventEater(bool enable)
        {
            eventEater.SetActive(enable);
        }

        public void Refresh()
        {
            items.ForEach(item => item.Refresh());
        }

        /// <summary>
        /// Pays the next level's costs from the bag and upgrades the placeable; refused at the
        /// last level or when the bag lacks a cost.
        /// </summary>
        private void Upgrade(PlaceableObject placeable)
        {
            PlayerItems bag = Manager.Get<ItemManager>().playerItems;
            ItemEntry[] costs = placeable.GetCostsForNextLevel().Select(cost => new ItemEntry(cost.item, cost.cost)).ToArray();
            if (placeable.currentLevel >= placeable.maxLevel || !bag.HaveItemCount(costs))
            {
                Debug.Log("Upgrade of " + placeable.placeableName + " refused");
                return;
            }

            bag.DecreaseItem(costs);
            placeable.Upgrade(1f);
            Refresh();
        }
    }
}
