// Stand-in for UnityEngine.Animator (Unity is not available here): plays nothing, so a parameter set has no effect.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }
}
