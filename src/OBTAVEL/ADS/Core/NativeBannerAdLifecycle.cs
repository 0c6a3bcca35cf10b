using UnityEngine;

namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// Shows the native banner while this component is enabled and hides it when it is disabled
    /// or destroyed.
    /// </summary>
    public class NativeBannerAdLifecycle : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
            ManagerGoogle.ShowNativeBanner();
        }

        protected virtual void OnDisable()
        {
            ManagerGoogle.HideNativeBanner();
        }
    }
}
