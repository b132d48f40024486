// Stand-in for UnityEngine.Rendering.ShadowCastingMode (Unity is not available here).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}
