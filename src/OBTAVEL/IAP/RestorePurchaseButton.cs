/*
 * Button that calls BillingManagerBase.RestoreProducts on click and stays active only on iPhone
 * players.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL.IAP
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Restore iOS Purchase Button")]
    public class RestorePurchaseButton : OBTAVEL.PointerClickBase
    {
        /// <summary>
        /// new hides the base Awake. On other platforms base.Awake is skipped and the object
        /// deactivates itself.
        /// </summary>
        protected new void Awake()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                base.Awake();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        public override void Click(PointerEventData eventData = null)
        {
            BillingManagerBase.RestoreProducts();
        }
    }
}
