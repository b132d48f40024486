// Stand-in for UnityEngine.TrailRenderer (Unity is not available here): trail length in seconds and width, nothing drawn.
namespace UnityEngine
{
    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        public float startWidth { get; set; } = 1;
    }
}
