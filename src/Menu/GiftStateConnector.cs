/*
 * Labels the gift popup's claim button and binds its click to the caller's claim action.
 */
namespace Menu
{
    using System;
    using Common.Managers.States.UI;
    using UnityEngine.UI;

    /// <summary>
    /// The UI of the gift popup.
    /// </summary>
    public class GiftStateConnector : UIConnector
    {
        public Button claimButton;

        public void Init(Action onClaim, string claimButtonText)
        {
            claimButton.GetComponentInChildren<Text>().text = claimButtonText;
            // Clearing old listeners first means a repeated Init leaves only the newest claim
            // action bound.
            claimButton.onClick.RemoveAllListeners();
            claimButton.onClick.AddListener(() => onClaim());
        }
    }
}
