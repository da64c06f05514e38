/*
 * Pause screen UI whose close button, wired once in Awake, pops the top state.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Managers;
using Common.Managers.States.UI;

namespace Menu
{
	public class PauseStateConnector : UIConnector
	{
        public Button closeButton;

        void Awake()
	    {
            closeButton.onClick.AddListener(() => Manager.Get<StateMachineManager>().PopState());
	    }
    }
}
