using UnityEngine;

namespace OBTAVEL.IAP
{
    public class BillingManager : BillingManagerBase
    {

        /// <summary>
        /// product param should be of type Products
        /// </summary>
        /// <param name="product">Items from enum Products</param>
        /// <returns></returns>
        public static ProductProperties GetProperty(Products product)
        {
            // Lookup is by enum name, so every Products member must match a configured product
            // name exactly.
            return GetPropertyByName(product.ToString());
        }

        /// <summary>
        /// prod param should be of type Products
        /// </summary>
        /// <param name="prod">Items from enum Products</param>
        /// <returns></returns>
        public static ProductType GetProductType(Products prod)
        {
            var prop = GetProperty(prod);
            return prop.type;
        }

        /// <summary>
        /// prod param should be of type Products
        /// </summary>
        /// <param name="prod">Items from enum Products</param>
        /// <returns></returns>
        public static string GetProductSku(Products prod)
        {
            var prop = GetProperty(prod);
            return prop.sku;
        }

        /// <summary>
        /// Hides the base GetProduct with a version that returns the Products enum.
        /// </summary>
        public static new Products GetProduct(string sku_alias)
        {
            return Utils.ToEnum(GetPropertyBySku(sku_alias).product, Products.Empty);
        }

        /// <summary>
        /// Forwards the enum name to the string overload.
        /// </summary>
        public static void Purchase(Products product)
        {
            Purchase(product.ToString());
        }

        /// <summary>
        /// Identical to Purchase(Products). Subscriptions take the same path as any other product.
        /// </summary>
        [System.Obsolete("Use Purchase(Products product) instead.")]
        public static void PurchaseSubscription(Products product)
        {
            Purchase(product);
        }

        /// <summary>
        /// prod param should be of type Products
        /// </summary>
        /// <param name="prod">Items from enum Products</param>
        /// <returns></returns>
        public static bool IsProductPurchased(Products prod)
        {
            // Checks by enum name, as GetProperty does.
            return IsProductPurchased(prod.ToString());
        }
    }
}
