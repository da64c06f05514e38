namespace Menu
{
    using Common.Managers;
    using Common.Managers.States;

    /// <summary>
    /// The screen of a minigame round: it starts the round of the minigame it is given, forwards the
    /// taps to it and shows its score and chances. Cancelling ends the round after the frame it is
    /// asked in, then the gameplay state comes back (unless the minigame already brought it back).
    /// </summary>
    public class TapMinigameState : LowPolyState<TapMinigameStateConnector>
    {
        private TapMinigame minigame;
        private bool cancelled;

        public class TapMinigameStartParameter : StartParameter
        {
            public TapMinigame minigame;

            public TapMinigameStartParameter(TapMinigame minigame)
            {
                this.minigame = minigame;
            }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            minigame = (parameter as TapMinigameStartParameter).minigame;
            cancelled = false;

            connector.tapArea.onClick.RemoveAllListeners();
            connector.tapArea.onClick.AddListener(() => minigame.OnTap());
            connector.exitButton.onClick.RemoveAllListeners();
            connector.exitButton.onClick.AddListener(OnCancel);

            SetUIElementsActive(true);
            minigame.InitMinigame(new TapMinigameInit());
            minigame.Restart();
            minigame.StartGame();
        }

        /// <summary>
        /// The world runs during a round.
        /// </summary>
        public override float GetTimescaleValue()
        {
            return 1f;
        }

        public override void UpdateState()
        {
            base.UpdateState();
            if (!cancelled)
            {
                return;
            }

            cancelled = false;
            minigame.EndGame();
            StateMachineManager states = Manager.Get<StateMachineManager>();
            if (states.currentState == this)
            {
                states.SetState<GameplayState>(new GameplayStateStartParameter() { showWait = false });
            }
        }

        public void UpdateChances(int chancesLeft)
        {
            connector.chancesText.text = chancesLeft.ToString();
        }

        public void UpdateScore(int hits)
        {
            connector.scoreText.text = hits.ToString();
        }

        public void OnCancel()
        {
            cancelled = true;
        }

        /// <summary>
        /// Shows or hides the score and the chances.
        /// </summary>
        public void SetUIElementsActive(bool active)
        {
            connector.scoreText.gameObject.SetActive(active);
            connector.chancesText.gameObject.SetActive(active);
        }
    }
}
