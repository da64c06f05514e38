using Common.Managers;
using Menu;
using UnityEngine;

namespace Mobs
{
    /// <summary>
    /// A mob the player can talk to: each talk shows its next line in a popup.
    /// </summary>
    public class Chattable : MonoBehaviour
    {
        public string[] lines;

        private int nextLine;

        public void OnTalkClicked()
        {
            StateMachineManager states = Manager.Get<StateMachineManager>();
            string line = lines[nextLine];
            nextLine = (nextLine + 1) % lines.Length;
            GenericPopupState.GenericPopupStart popup = GenericPopupState.GenericPopupStart.OnlyTextAndActions(line, () => states.PopState(), null);
            popup.shouldShowHeader = true;
            popup.headerString = GetComponent<Mob>().runtimeData.prefabID;
            states.PushState<GenericPopupState>(popup);
        }
    }
}
