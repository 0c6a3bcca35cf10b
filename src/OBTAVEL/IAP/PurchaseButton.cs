/*
 * Button that starts a purchase of its product and hides itself once a non-consumable product is
 * bought. Start reads the purchased state and subscribes to the purchase success and cancel
 * events, and OnDestroy removes both.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL.IAP
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Purchase Button")]
    public class PurchaseButton : OBTAVEL.PointerClickBase
    {
        public Products product = Products.SKU_ADMOB;

        private void Start()
        {
            BillingManagerBase.OnPurchaseSucceded += OnPurchaseSucceded;
            BillingManagerBase.OnPurchaseCanceled += OnPurchaseCancelled;

            // Outside the editor and mobile platforms, enable stays false, so a non-consumable
            // product's button is hidden.
            bool enable = false;
            if (Application.isEditor || Application.isMobilePlatform)
            {
                enable = !BillingManager.IsProductPurchased(product);
            }
            EnableButton(BillingManager.GetProperty(product), enable);
        }

        private void OnDestroy()
        {
            BillingManagerBase.OnPurchaseSucceded -= OnPurchaseSucceded;
            BillingManagerBase.OnPurchaseCanceled -= OnPurchaseCancelled;
        }

        private void OnPurchaseSucceded(ProductProperties prop)
        {
            EnableButton(prop, false);
        }

        private void OnPurchaseCancelled(ProductProperties prop)
        {
            EnableButton(prop, true);
        }

        /// <summary>
        /// Events for other products, or for any product that is not NonConsumable, leave the
        /// button as it is. Products are matched by the enum's name.
        /// </summary>
        private void EnableButton(ProductProperties prop, bool enable)
        {
            if (prop.product == product.ToString() && prop.type == ProductType.NonConsumable)
            {
                gameObject.SetActive(enable);
            }
        }

        /// <summary>
        /// Does nothing outside the editor and mobile platforms.
        /// </summary>
        public override void Click(PointerEventData eventData = null)
        {
            if (Application.isEditor || Application.isMobilePlatform)
            {
                BillingManagerBase.Purchase(product.ToString());
            }
        }
    }
}
