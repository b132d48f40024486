// Stand-in for Unity IAP (UnityEngine.Purchasing), the app stores' billing, which is not available here.
// It answers unpaid: InitiatePurchase prints "[store] purchase of ID declined" and reports
// OnPurchaseFailed(PaymentDeclined), unless a test called StandInBilling.MarkPaid(ID); then it prints
// "[store] purchase of ID paid" and hands the product to ProcessPurchase. Like the editor's fake store,
// a product's metadata is made from its id: title ID, description "Product ID", price 0.99 USD ("$0.99").
// RestoreTransactions (Apple) hands on the non-consumables bought so far, then reports success.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The module is ignored here; in Unity IAP it chooses the store behind the builder.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// OnInitialized is called at once, before Initialize returns; Unity IAP initializes
        /// asynchronously and can report OnInitializeFailed instead.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    // The stand-in's own switch: a product that a test marked paid is bought when purchased.
    public static class StandInBilling
    {
        private static readonly HashSet<string> paid = new HashSet<string>();

        [ModuleInitializer]
        internal static void Hook() => EngineLoop.SceneReset += paid.Clear;

        public static void MarkPaid(string productId) => paid.Add(productId);

        internal static bool IsPaid(string productId) => paid.Contains(productId);
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener listener;
        private int transactions;

        public StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions.Select(d => new Product
            {
                definition = d,
                metadata = new ProductMetadata
                {
                    localizedTitle = d.id,
                    localizedDescription = "Product " + d.id,
                    isoCurrencyCode = "USD",
                    localizedPrice = 0.99m,
                    localizedPriceString = "$0.99",
                },
            }).ToArray());
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (!StandInBilling.IsPaid(productId))
            {
                Console.WriteLine("[store] purchase of " + productId + " declined");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = "T" + ++transactions;
            // Unity IAP's receipts also carry the store's Payload; this one has only Store and
            // TransactionID.
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
            Console.WriteLine("[store] purchase of " + productId + " paid");
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>
        /// One object serves as the controller and as every extension, cast to whatever T is asked
        /// for; Unity IAP hands out the active store's own extensions.
        /// </summary>
        public T GetExtension<T>() => (T)(object)this;

        public void RestoreTransactions(Action<bool> callback)
        {
            var owned = products.all.Where(p => p.definition.type == ProductType.NonConsumable && p.transactionID != null).ToList();
            Console.WriteLine("[store] restored " + owned.Count + " purchases");
            foreach (var product in owned)
            {
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            callback(true);
        }
    }
}
