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
            states.PushState<GenericPopupState>(new GenericPopupState.GenericPopupStart(line,
                Manager.Get<TranslationsManager>().GetText("popup.ok", "OK"), string.Empty, () => states.PopState(), null,
                true, GetComponent<Mob>().runtimeData.prefabID));
        }
    }
}
