/*
 * A purchase button that can refresh its display and be switched on or off.
 */
namespace HyperCasual.Store.Purchase
{
    public interface IPurchaseButton
    {
        void UpdateButton();
        void EnableButton(bool enable);
    }
}
