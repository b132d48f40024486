/*
 * Describes a store back end for the purchase manager: product lookup, loading one or all
 * products, buying and restoring. Each operation answers through success or failure callbacks that
 * carry a PurchaseManager.Error.
 */
using System;

namespace HyperCasual.Store.Purchase
{
    public interface IPurchaseAdapter
    {
        ProductInfo GetProductInfo(string unityProductId);
        void LoadProductInfo(string unityProductId, Action<ProductInfo> onSuccess, Action<ProductInfo, PurchaseManager.Error> onFailure);
        void LoadProductsInfo(Action<ProductInfo[]> onSuccess, Action<PurchaseManager.Error> onFailure);
        void Purchase(string unityProductId, Action<ProductInfo> onSuccess, Action<ProductInfo, PurchaseManager.Error> onFailure);
        void RestorePurchases(Action onSuccess, Action<PurchaseManager.Error> onFailure);
    }
}
