namespace PolyShared
{
    /// <summary>
    /// An AI behaviour chosen by AIInputWrapper.ChangeAI; none of them steers here, AIInputWrapper does.
    /// </summary>
    public class AIControllerRandomWalk
    {
        public void Init(AIInputWrapper wrapper, BallHolderController character, int layerMask)
        {
        }
    }

    public class AIControllerAttackPlayer : AIControllerRandomWalk
    {
    }

    public class AIControllerStay : AIControllerRandomWalk
    {
    }
}
