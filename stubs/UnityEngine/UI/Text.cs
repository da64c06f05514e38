// Stand-in for UnityEngine.UI.Text: stores the string it shows (nothing is drawn).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
