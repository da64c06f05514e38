using UnityEngine;
using Common.Managers.States.UI;

namespace Menu
{
	public class PauseStateConnector : UIConnector
	{
        void Awake()
	    {
	    }
    }
}
