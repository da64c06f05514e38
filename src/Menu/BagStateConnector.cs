/*
 * Fills the bag screen: each Init clears the old entries, then creates one BagItem per entry under
 * itemsParent, named after its item, and wires the close button to the given callback.
 */
namespace Menu
{
    using System;
    using System.Collections.Generic;
    using Common.Managers.States.UI;
    using Equipment;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The UI of the bag: a BagItem per item the player owns.
    /// </summary>
    public class BagStateConnector : UIConnector
    {
        public RectTransform itemsParent;
        public Button closeButton;
        public BagItem bagItemPrefab;

        public void Init(List<ItemEntry> entries, Action onClose)
        {
            foreach (Transform child in itemsParent)
            {
                // Destroy is deferred to the end of the frame, so the old children are not
                // detached while the transform is being iterated.
                Destroy(child.gameObject);
            }

            foreach (ItemEntry entry in entries)
            {
                BagItem item = Instantiate(bagItemPrefab, itemsParent);
                item.name = entry.item.itemName;
                item.Init(entry);
            }

            // Old listeners are removed first, so repeated Init calls do not stack close
            // callbacks.
            closeButton.onClick.RemoveAllListeners();
            closeButton.onClick.AddListener(() => onClose());
        }
    }
}
