using System.Collections.Generic;
using Equipment;
using PlayerGoals;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Managers
{
    /// <summary>
    /// Shows notification marks on objects: one mark per key and parent, while the key has something to
    /// show. "map.claim.{districtId}": the district's gather goal is ready to be claimed.
    /// </summary>
    public class UINotificationManager : Manager
    {
        private const string MapClaimPrefix = "map.claim.";

        private readonly Dictionary<int, Dictionary<string, GameObject>> notifications = new Dictionary<int, Dictionary<string, GameObject>>();

        /// <summary>
        /// Puts the key's mark on the parent at the local position and scale (onTop: drawn over its siblings);
        /// null when the key has nothing to show (a mark it had there goes).
        /// </summary>
        public GameObject TryToAddNotification(string key, GameObject parent, Vector3 localScale, Vector3 localPosition, bool onTop)
        {
            GameObject mark = Add(key, parent, false, onTop);
            if (mark != null)
            {
                mark.transform.localScale = localScale;
                mark.transform.localPosition = localPosition;
            }

            return mark;
        }

        /// <summary>
        /// Puts the key's mark on a UI object, anchored at the given point of its rectangle.
        /// </summary>
        public void TryToAddNotification(string key, RectTransform parent, Vector2 anchor, bool onTop)
        {
            GameObject mark = Add(key, parent.gameObject, true, onTop);
            if (mark != null)
            {
                RectTransform rect = mark.GetComponent<RectTransform>();
                rect.anchorMin = anchor;
                rect.anchorMax = anchor;
                rect.anchoredPosition = Vector2.zero;
            }
        }

        /// <summary>
        /// Removes the marks on the object with the given instance id.
        /// </summary>
        public void DestroyNotificationAt(int parentInstanceId)
        {
            if (notifications.TryGetValue(parentInstanceId, out Dictionary<string, GameObject> marks))
            {
                foreach (GameObject mark in marks.Values)
                {
                    DestroyUtil.DestroyIfNotNull(mark);
                }

                notifications.Remove(parentInstanceId);
            }
        }

        private GameObject Add(string key, GameObject parent, bool ui, bool onTop)
        {
            int id = parent.GetInstanceID();
            if (!notifications.TryGetValue(id, out Dictionary<string, GameObject> marks))
            {
                marks = notifications[id] = new Dictionary<string, GameObject>();
            }

            marks.TryGetValue(key, out GameObject mark);
            if (!HasToShow(key))
            {
                DestroyUtil.DestroyIfNotNull(mark);
                marks.Remove(key);
                return null;
            }

            if (mark == null)
            {
                mark = ui ? new GameObject(key, typeof(RectTransform), typeof(Image)) : new GameObject(key, typeof(SpriteRenderer));
                mark.transform.SetParent(parent.transform);
                marks[key] = mark;
            }

            if (onTop)
            {
                mark.transform.SetAsLastSibling();
            }

            return mark;
        }

        private static bool HasToShow(string key)
        {
            int districtId;
            if (key.StartsWith(MapClaimPrefix) && int.TryParse(key.Substring(MapClaimPrefix.Length), out districtId))
            {
                GoalGather goal = Manager.Get<ItemManager>().playerGoals.GetGatherGoal(districtId, false);
                return goal != null && goal.IsReadyForClaim();
            }

            return false;
        }
    }
}
