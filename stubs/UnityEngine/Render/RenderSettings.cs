// Stand-in for UnityEngine.RenderSettings (Unity is not available here): the scene's lighting values.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.212f, 0.227f, 0.259f);
    }
}
