/*
 * Exposes an Init call and a flag telling whether initialization is done.
 */
namespace HyperCasual
{
    public interface IInitializable
    {
        bool IsInitialized { get; }
        void Init();
    }
}
