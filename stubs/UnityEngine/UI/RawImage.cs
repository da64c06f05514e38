// Stand-in for UnityEngine.UI.RawImage: stores the texture it shows (nothing is drawn).
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
