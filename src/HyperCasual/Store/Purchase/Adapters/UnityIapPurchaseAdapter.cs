/*
 * Connects the purchase manager to Unity IAP. The constructor registers every catalog product and
 * starts initialization, and the store later calls back through IStoreListener. Queries read from
 * the controller that OnInitialized stores. A purchase keeps its two callbacks until
 * ProcessPurchase or OnPurchaseFailed answers, and every successful transaction is also registered
 * with PurchaseManager.Instance.
 */
using System;
using System.Linq;
using UnityEngine.Purchasing;

namespace HyperCasual.Store.Purchase.Adapters
{
    /// <summary>
    /// PurchaseManager's store: Unity IAP, set up with the products of ProductCatalog.
    /// </summary>
    public class UnityIapPurchaseAdapter : IPurchaseAdapter, IStoreListener
    {
        /// <summary>
        /// Both fields stay null until Unity IAP calls OnInitialized, so every call that reads them
        /// needs initialization to have finished.
        /// </summary>
        IStoreController controller;
        IExtensionProvider extensions;
        /// <summary>
        /// These are the callbacks of the one purchase in flight; a second Purchase before the
        /// first is answered replaces them.
        /// </summary>
        Action<ProductInfo> onPurchased;
        Action<ProductInfo, PurchaseManager.Error> onPurchaseFailed;

        public UnityIapPurchaseAdapter()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var product in ProductCatalog.Products)
            {
                builder.AddProduct(product.Key, product.Value);
            }
            UnityPurchasing.Initialize(this, builder);
        }

        public ProductInfo GetProductInfo(string unityProductId)
        {
            // An unknown id returns null without touching the controller; a known one is read from
            // the store's product list.
            return ProductCatalog.Products.ContainsKey(unityProductId) ? ToProductInfo(controller.products.WithID(unityProductId)) : null;
        }

        public void LoadProductInfo(string unityProductId, Action<ProductInfo> onSuccess, Action<ProductInfo, PurchaseManager.Error> onFailure)
        {
            var product = GetProductInfo(unityProductId);
            if (product == null)
            {
                onFailure(null, PurchaseManager.Error.InvalidItem);
                return;
            }
            onSuccess(product);
        }

        public void LoadProductsInfo(Action<ProductInfo[]> onSuccess, Action<PurchaseManager.Error> onFailure)
        {
            // Reports every product the controller holds, in its order.
            onSuccess(controller.products.all.Select(ToProductInfo).ToArray());
        }

        public void Purchase(string unityProductId, Action<ProductInfo> onSuccess, Action<ProductInfo, PurchaseManager.Error> onFailure)
        {
            onPurchased = onSuccess;
            onPurchaseFailed = onFailure;
            controller.InitiatePurchase(unityProductId);
        }

        public void RestorePurchases(Action onSuccess, Action<PurchaseManager.Error> onFailure)
        {
            // Restoring goes through the Apple extension; the store's boolean result picks success
            // or StoreError.
            extensions.GetExtension<IAppleExtensions>().RestoreTransactions(restored =>
            {
                if (restored)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(PurchaseManager.Error.StoreError);
                }
            });
        }

        // IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;
        }

        /// <summary>
        /// Bought and restored products alike are registered; the manager keeps only non-consumables.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            var product = ToProductInfo(e.purchasedProduct);
            PurchaseManager.Instance.RegisterPurchasedProduct(product);
            // The fields are cleared before the callback runs, so a callback that starts another
            // purchase keeps its new callbacks. Restored products arrive with no callback set and
            // are only registered.
            var callback = onPurchased;
            onPurchased = null;
            onPurchaseFailed = null;
            callback?.Invoke(product);
            // Complete tells Unity IAP the transaction is finished and need not be delivered
            // again.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            var callback = onPurchaseFailed;
            onPurchased = null;
            onPurchaseFailed = null;
            // Every failure reason reaches the caller as StoreError.
            callback?.Invoke(ToProductInfo(product), PurchaseManager.Error.StoreError);
        }

        static ProductInfo ToProductInfo(Product p)
        {
            // Any type other than Consumable, subscriptions included, maps to Nonconsumable.
            var type = p.definition.type == ProductType.Consumable ? ProductInfo.ProductType.Consumable : ProductInfo.ProductType.Nonconsumable;
            return new ProductInfo(p.definition.id, type, p.transactionID, p.receipt, p.metadata.localizedTitle, p.metadata.localizedDescription,
                p.metadata.isoCurrencyCode, p.metadata.localizedPrice, p.metadata.localizedPriceString);
        }
    }
}
