// Stand-in for UnityEngine.Sprite (Unity is not available here): a named placeholder image without pixels.
namespace UnityEngine
{
    public class Sprite : Object { }
}
