using UnityEngine;

namespace Common.Managers.States.UI
{
    /// <summary>
    /// Base of a state's UI object, a child of the <see cref="CanvasManager"/> canvas. It is shown
    /// while its state runs.
    /// </summary>
    public class UIConnector : MonoBehaviour
    {
    }
}
