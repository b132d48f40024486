using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace HyperCasual.Store.Purchase.Adapters
{
    /// <summary>
    /// The products the app sells, by Unity IAP product id.
    /// </summary>
    public static class ProductCatalog
    {
        public static readonly Dictionary<string, ProductType> Products = new Dictionary<string, ProductType>
        {
            { "remove_ads", ProductType.NonConsumable },
        };
    }
}
