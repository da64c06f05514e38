namespace Menu
{
    using System;
    using Common.Managers.States.UI;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Class GenericPopupStateConnector.
    /// Implements the <see cref="Common.Managers.States.UI.UIConnector" />
    /// </summary>
    /// <seealso cref="Common.Managers.States.UI.UIConnector" />
    public class GenericPopupStateConnector : UIConnector
    {
        /// <summary>
        /// The cancel button
        /// </summary>
        public Button cancelButton;

        /// <summary>
        /// The cancel button text
        /// </summary>
        public Text cancelButtonText;

        /// <summary>
        /// The header object
        /// </summary>
        public GameObject headerObject;

        /// <summary>
        /// The header text
        /// </summary>
        public Text headerText;

        /// <summary>
        /// The main text
        /// </summary>
        public Text mainText;

        /// <summary>
        /// The ok button
        /// </summary>
        public Button okButton;

        /// <summary>
        /// The ok button text
        /// </summary>
        public Text okButtonText;

        /// <summary>
        /// Awakes this instance.
        /// </summary>
        private void Awake()
        {
        }

        /// <summary>
        /// Initializes the specified main string.
        /// </summary>
        /// <param name="mainString">The main string.</param>
        /// <param name="okString">The ok string.</param>
        /// <param name="cancelString">The cancel string.</param>
        /// <param name="onOk">The on ok.</param>
        /// <param name="onCancel">The on cancel.</param>
        /// <param name="shouldShowHeader">if set to <c>true</c> [should show header].</param>
        /// <param name="headerString">The header string.</param>
        /// <param name="showCancel">if set to <c>true</c> popup will have cancel.</param>
        public void Init(string mainString, string okString, string cancelString, Action onOk, Action onCancel, bool shouldShowHeader, string headerString, bool showCancel = true)
        {
            headerObject.SetActive(shouldShowHeader);
            mainText.text = mainString;
            okButtonText.text = okString;
            cancelButtonText.text = cancelString;
            headerText.text = headerString;

            okButton.gameObject.transform.parent.gameObject.SetActive(onOk != null);
            cancelButton.gameObject.transform.parent.gameObject.SetActive(showCancel && onCancel != null);
            okButton.onClick.RemoveAllListeners();
            cancelButton.onClick.RemoveAllListeners();

            if (onOk != null)
            {
                okButton.onClick.AddListener(() =>
                {
                    onOk.Invoke();
                });
            }

            if (onCancel != null)
            {
                cancelButton.onClick.AddListener(() =>
                {
                    onCancel.Invoke();
                });
            }
        }
    }
}
