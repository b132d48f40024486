namespace PolyShared
{
    /// <summary>
    /// An AI behaviour chosen by AIInputWrapper.ChangeAI; it keeps the wrapper, the character it
    /// drives and the ground layer mask.
    /// </summary>
    public class AIControllerRandomWalk
    {
        protected AIInputWrapper wrapper;
        protected BallHolderController character;
        protected int layerMask;

        public void Init(AIInputWrapper wrapper, BallHolderController character, int layerMask)
        {
            this.wrapper = wrapper;
            this.character = character;
            this.layerMask = layerMask;
        }
    }

    public class AIControllerAttackPlayer : AIControllerRandomWalk
    {
    }

    public class AIControllerStay : AIControllerRandomWalk
    {
    }
}
