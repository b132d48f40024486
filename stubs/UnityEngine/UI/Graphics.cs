// Stand-in for UnityEngine.UI Image and Text: their state only (printing stands in for drawing).
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        // Placeholder sprites carry no pixel size, so the rect keeps its size.
        public void SetNativeSize() { }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
