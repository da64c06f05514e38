namespace Menu
{
    using System.Collections;
    using Common.Managers;
    using Common.Managers.States.UI;
    using Common.Waterfall;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Class GetForAdPopupStateConnector.
    /// Implements the <see cref="Common.Managers.States.UI.UIConnector" />
    /// </summary>
    /// <seealso cref="Common.Managers.States.UI.UIConnector" />
    public class GetForAdPopupStateConnector : UIConnector
    {
        /// <summary>
        /// The header object
        /// </summary>
        public GameObject headerObject;

        /// <summary>
        /// The header text
        /// </summary>
        public Text headerText;

        /// <summary>
        /// The message text
        /// </summary>
        public Text messageText;

        /// <summary>
        /// The object icon
        /// </summary>
        public Image objectIcon;

        /// <summary>
        /// The watch ad button
        /// </summary>
        public Button watchAdButton;

        /// <summary>
        /// The watch ad button text
        /// </summary>
        public Text watchAdButtonText;

        /// <summary>
        /// The close button
        /// </summary>
        public Button closeButton;

        private bool canClick = true;

        void Awake()
        {
            closeButton.onClick.AddListener(() => Manager.Get<StateMachineManager>().PopState());
        }

        /// <summary>
        /// Initializes the specified start parameter.
        /// </summary>
        /// <param name="startParam">The start parameter.</param>
        public void Init(GetForAdPopupState.GetForAdPopupStartParameter startParam)
        {
            headerObject.SetActive(startParam.headerString.IsNOTNullOrEmpty());
            headerText.text = startParam.headerString;

            if (startParam.mainString.IsNullOrEmpty())
            {
                startParam.mainString = "ERROR #2137";
            }

            messageText.text = startParam.mainString;

            if (startParam.watchAdString.IsNullOrEmpty())
            {
                startParam.watchAdString = (Manager.Get<TranslationsManager>().GetText("catalog.watchvideo", "Watch video")).ToUpper();
            }

            watchAdButtonText.text = startParam.watchAdString;
            objectIcon.sprite = startParam.iconSprite;

            objectIcon.gameObject.SetActive(startParam.iconSprite != null);

            // Each opening answers only its own callback; a wait stopped by an earlier closing ends.
            canClick = true;
            watchAdButton.onClick.RemoveAllListeners();
            watchAdButton.onClick.AddListener(() =>
            {
                if (!canClick)
                {
                    return;
                }

                canClick = false;
                StartCoroutine(WaitToShowAd());

                AdsHandler.TryToShowRewardedVideo((success) =>
                {
                    if (success)
                    {
                        startParam.onAdWatched.Invoke();
                    }
                });
            });
        }

        private IEnumerator WaitToShowAd()
        {
            yield return new WaitForSecondsRealtime(4);
            canClick = true;
        }
    }
}
