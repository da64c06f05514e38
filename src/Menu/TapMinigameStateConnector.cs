namespace Menu
{
    using Common.Managers.States.UI;
    using UnityEngine.UI;

    /// <summary>
    /// The minigame screen: a tap area over the whole screen, the score, the chances left and the exit.
    /// </summary>
    public class TapMinigameStateConnector : UIConnector
    {
        public Button tapArea;

        public Text scoreText;

        public Text chancesText;

        public Button exitButton;
    }
}
