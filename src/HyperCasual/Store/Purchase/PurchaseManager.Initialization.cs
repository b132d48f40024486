/*
 * Holds PurchaseManager's initialization flag, which can be set only from inside the class.
 */
namespace HyperCasual.Store.Purchase
{
    public partial class PurchaseManager
    {
        public bool IsInitialized { get; private set; }
    }
}
