// Stand-in for UnityEngine.UI Graphic, Image and Text: their state only (printing stands in for drawing).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0f, 1f); }

        // Placeholder sprites carry no pixel size, so the rect keeps its size.
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }
}
