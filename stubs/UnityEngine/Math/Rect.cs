// Stand-in for UnityEngine.Rect (Unity is not available here): a 2D rectangle's size.
namespace UnityEngine
{
    public struct Rect
    {
        public float width, height;

        public Rect(float width, float height) { this.width = width; this.height = height; }
    }
}
