namespace Menu
{
    using Common.Managers;
    using Common.Managers.States;
    using Common.Managers.States.UI;
    using BrarimexCommon;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Class LoadingState.
    /// Implements the <see cref="LowPolyState{LoadingStateConnector}" />
    /// </summary>
    /// <seealso cref="LowPolyState{LoadingStateConnector}" />
    public class LoadingState : LowPolyState<LoadingStateConnector>
    {
        /// <summary>
        /// The logo black resource
        /// </summary>
        private Sprite logoBlackResource;

        /// <summary>
        /// The was logo loaded
        /// </summary>
        private bool wasLogoLoaded;

        /// <summary>
        /// The logo black
        /// </summary>
        public Sprite logoBlack;

        /// <summary>
        /// The too much time on ads download
        /// </summary>
        private const float tooMuchTimeOnAdsDownload = 15.0f;

        /// <summary>
        /// The end time
        /// </summary>
        private float endTime;

        private HeyzapManagerV2 heyzapManager;

        #region Protected Functions

        /// <summary>
        /// Gets a value indicating whether this <see cref="LoadingState"/> has background.
        /// </summary>
        /// <value><c>true</c> if this instance has background; otherwise, <c>false</c>.</value>
        protected bool hasBackground
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether ad banner can be displayed.
        /// </summary>
        protected bool canShowBanner
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="LoadingState"/> shows banner.
        /// </summary>
        /// <value><c>true</c> if shows banner; otherwise, <c>false</c>.</value>
        protected override bool ShowsBanner
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Starts the state.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            
            heyzapManager = Manager.Get<HeyzapManagerV2>();
            this.endTime = Time.realtimeSinceStartup + tooMuchTimeOnAdsDownload;
            this.connector.Init();
        }

        /// <summary>
        /// Finishes the state.
        /// </summary>
        public override void FinishState()
        {
            Resources.UnloadAsset(logoBlackResource);
            logoBlackResource = null;

            base.FinishState();
        }

        /// <summary>
        /// Updates the state.
        /// </summary>
        public override void UpdateState()
        {
            base.UpdateState();

            if (!Manager.Get<AbstractModelManager>().CheckModelDownloadError(GoToError))
            {
                TryToGoToTitle();
                return;
            }

        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Tries to go to title.
        /// </summary>
        private void TryToGoToTitle()
        {
            bool reminderStatus = false;
            bool wasTimeout = Time.realtimeSinceStartup > this.endTime && FacebookCheck() != "not-logged-in";

            if (!PolicyPopupModule.AllowToStart())
            {
                return;
            }

            if (wasTimeout || reminderStatus || HeyzapAdsCheck())
            {
                ChangeState();
            }
        }

        /// <summary>
        /// Changes the state.
        /// </summary>
        private void ChangeState()
        {
            SetTitle();
        }

        /// <summary>
        /// Sets the title.  
        /// </summary>
        private void SetTitle()
        {
            Manager.Get<StateMachineManager>().SetState<TitleState>(null);
        }
        
        /// <summary>
        /// Goes to error.
        /// </summary>
        private void GoToError(System.Action onClick)
        {
            Manager.Get<StateMachineManager>().
                PushState<GenericPopupState>(GenericPopupState.GenericPopupStart.ConnectionException(() =>
                {
                    Manager.Get<TranslationsManager>().StopCoroutinesAndDownload();

                    if (!Manager.Get<AbstractModelManager>().modelDownloaded)
                    {
                        Manager.Get<AbstractModelManager>().StopCoroutinesAndDownload();
                    }

                    Manager.Get<StateMachineManager>().PopState();
                    onClick();
                }));
        }

        /// <summary>
        /// Heyzaps the ads check.
        /// </summary>
        /// <returns></returns>
        private bool HeyzapAdsCheck()
        {
            return this.heyzapManager.AreAnyAdsAvailable();
        }

        /// <summary>
        /// Facebooks the check.
        /// </summary>
        /// <returns></returns>
        private string FacebookCheck()
        {
            return "sample-user";
        }
        #endregion
    }

    public class LoadingStateConnector : UIConnector
    {
        /// <summary>
        /// The background image
        /// </summary>
        public Image backgroundImage;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Init()
        {
            Sprite resultSprite;
            if (SymbolsHelper.isAndroid)
            {
                resultSprite = Resources.Load<Sprite>("TitleScreen&LoadingResources/_Titlescreen");
            }
            else
            {
                resultSprite = Resources.Load<Sprite>("TitleScreen&LoadingResources/_Titlescreen_iOS");
                resultSprite = resultSprite == null
                    ? Resources.Load<Sprite>("TitleScreen&LoadingResources/_Titlescreen")
                    : resultSprite;
            }

            backgroundImage.sprite = resultSprite;
        }
    }
}
