using UnityEngine;

namespace Common.Managers.States.UI
{
    /// <summary>
    /// A state with a UI connector: the connector is shown from StartState to FinishState, and
    /// stays shown while the state is frozen under another one.
    /// </summary>
    public class UIConnectedState<T> : State where T : UIConnector
    {
        /// <summary>
        /// The state's UI; when not set, the first T under the canvas, active or not.
        /// </summary>
        public T connector;

        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);

            if (connector == null)
            {
                connector = FindConnector(Manager.Get<CanvasManager>().canvas.transform);
            }

            connector.gameObject.SetActive(true);
        }

        public override void FinishState()
        {
            base.FinishState();
            connector.gameObject.SetActive(false);
        }

        private static T FindConnector(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                T found = child.GetComponent<T>();
                if (found == null)
                {
                    found = FindConnector(child);
                }

                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
