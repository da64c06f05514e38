// Stand-in for UnityEngine.UI.InputField: stores the text typed into it.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
