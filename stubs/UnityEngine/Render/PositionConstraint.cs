// Stand-in for UnityEngine.Animations.PositionConstraint (Unity is not available here): only whether it is active.
namespace UnityEngine.Animations
{
    public class PositionConstraint : Behaviour
    {
        public bool constraintActive { get; set; }
    }
}
