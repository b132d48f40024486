using System;
using UnityEngine;

namespace HyperCasual.Store.Purchase {    
    /// <summary>
    /// Describes one store product. The ids are set in the Inspector, and the store details are
    /// filled in by the constructors.
    /// </summary>
    [Serializable]
    public class ProductInfo {
        // ------------------------------------------------
        // Public variables
        // ------------------------------------------------
        public string UnityProductId => unityProductId;
        public string UnityEditorName => unityEditorName;
        public string AppleName => appleName;
        public string GooglePlayName => googlePlayName;


        public string TransactionID { get; private set; }
        public string Receipt { get; private set; }
        public ProductType Type { get; private set; }
        public string IsoCurrencyCode { get; private set; }
        public string LocalizedTitle { get; private set; }
        public string LocalizedDescription { get; private set; }
        public decimal LocalizedPrice { get; private set; }
        public string LocalizedPriceString { get; private set; }


        // ------------------------------------------------
        // Private variables
        // ------------------------------------------------
        [SerializeField]
        private string unityProductId;
        [SerializeField]
        private string unityEditorName;
        [SerializeField]
        private string appleName;
        [SerializeField]
        private string googlePlayName;

        public enum ProductType {
            Consumable,
            Nonconsumable,
            Subscription
        }


        /// <summary>
        /// Leaves the store fields null. This is used when the object is created from serialized
        /// data.
        /// </summary>
        public ProductInfo() {
        }

        /// <summary>
        /// Builds a placeholder product at 99.99 USD with an empty transaction and receipt. The
        /// price string comes out as "US$99.99".
        /// </summary>
        public ProductInfo(string unityProductId, ProductType type) {
            this.unityProductId         = unityProductId;
            this.Type                   = type;
            this.TransactionID          = string.Empty;
            this.Receipt                = string.Empty;
            this.LocalizedTitle         = string.Format("Dummy {0}", type);
            this.LocalizedDescription   = string.Format("This is a fake product as {0}", type);
            this.IsoCurrencyCode        = "USD";
            this.LocalizedPrice         = 99.99m;
            this.LocalizedPriceString   = string.Format("US${0}", LocalizedPrice);
        }

        public ProductInfo(string unityProductId, ProductType type, string transactionId, string receipt, string localizedTitle, string localizedDescription, string isoCurrencyCode, decimal localizedPrice, string localizedPriceString) {
            this.unityProductId         = unityProductId;
            this.Type                   = type;
            this.TransactionID          = transactionId;
            this.Receipt                = receipt;
            this.LocalizedTitle         = localizedTitle;
            this.LocalizedDescription   = localizedDescription;
            this.IsoCurrencyCode        = isoCurrencyCode;
            this.LocalizedPrice         = localizedPrice;
            this.LocalizedPriceString   = localizedPriceString;
        }

        /// <summary>
        /// Two products are equal when their product ids match, whatever their store data holds.
        /// </summary>
        public override bool Equals(object obj) {
            var productInfo = obj as ProductInfo;
            return productInfo != null && (UnityProductId == productInfo.UnityProductId);
        }

        public override int GetHashCode() {
            // Throws when the product id is null.
            return unityProductId.GetHashCode();
        }
    }
}
