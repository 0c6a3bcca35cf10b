// Stand-in for the billing service (BillingManagerBase, ProductProperties, ProductType): the catalogue is the shipped resource; no purchase is ever paid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OBTAVEL.IAP
{
    public enum ProductType
    {
        NonConsumable = 1
    }

    /// <summary>
    /// One catalogue entry: the game's product name, the store SKU and the kind.
    /// </summary>
    [Serializable]
    public class ProductProperties
    {
        public string product;
        public string sku;
        public ProductType type;
    }

    /// <summary>
    /// Billing. Products come from Resources "BillingProducts" (JSON {"products":[...]}, read
    /// on first use). Every purchase is refused; nothing is owned unless a test marks it.
    /// </summary>
    public class BillingManagerBase : MonoBehaviour
    {
        /// <summary>
        /// Shape of the catalogue file.
        /// </summary>
        [Serializable]
        class Catalogue
        {
            public ProductProperties[] products;
        }

        static ProductProperties[] catalogue;
        static readonly HashSet<string> purchased = new HashSet<string>();

        public static event Action<ProductProperties> OnPurchaseSucceded;

        public static event Action<ProductProperties> OnPurchaseCanceled;

        public static ProductProperties GetPropertyByName(string product)
        {
            return Array.Find(GetCatalogue(), prop => prop.product == product);
        }

        public static ProductProperties GetPropertyBySku(string sku)
        {
            return Array.Find(GetCatalogue(), prop => prop.sku == sku);
        }

        /// <summary>
        /// Answers unpaid: logs and raises OnPurchaseCanceled (an unknown product only logs).
        /// </summary>
        public static void Purchase(string product)
        {
            ProductProperties prop = GetPropertyByName(product);
            if (prop == null)
            {
                Debug.LogWarning("Billing: unknown product " + product);
                return;
            }
            Debug.Log("Billing: purchase of " + product + " not paid");
            OnPurchaseCanceled?.Invoke(prop);
        }

        public static bool IsProductPurchased(string product)
        {
            return purchased.Contains(product);
        }

        /// <summary>
        /// Finds nothing to restore; logs.
        /// </summary>
        public static void RestoreProducts()
        {
            Debug.Log("Billing: restore found no purchases");
        }

        /// <summary>
        /// Test hook: owns the product from now on and raises OnPurchaseSucceded.
        /// </summary>
        public static void MarkPurchased(string product)
        {
            purchased.Add(product);
            ProductProperties prop = GetPropertyByName(product);
            if (prop == null)
            {
                Debug.LogWarning("Billing: unknown product " + product);
                return;
            }
            OnPurchaseSucceded?.Invoke(prop);
        }

        /// <summary>
        /// The catalogue, read on first use.
        /// </summary>
        static ProductProperties[] GetCatalogue()
        {
            if (catalogue == null)
            {
                catalogue = JsonUtility.FromJson<Catalogue>(Resources.Load<TextAsset>("BillingProducts").text).products;
            }
            return catalogue;
        }
    }
}
