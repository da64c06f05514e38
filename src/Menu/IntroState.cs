/*
 * Defines the intro screen: IntroState keeps the game running at timeScale 1 where LowPolyState
 * would use 0, shows no banner, and exposes its connector, which holds the intro's text object,
 * skip button and dialog text.
 */
namespace Menu
{
    using Common.Managers;
    using Common.Managers.States;
    using Common.Managers.States.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class IntroState : LowPolyState<IntroStateConnector>
    {
        protected override bool ShowsBanner
        {
            get { return false; }
        }

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
        }

        public override float GetTimescaleValue()
        {
            return 1f;
        }

        public IntroStateConnector GetConnector()
        {
            return connector;
        }
    }

    public class IntroStateConnector : UIConnector
    {
        public GameObject textObject;

        public Button introSkip;

        public Text dialogText;
    }
}
