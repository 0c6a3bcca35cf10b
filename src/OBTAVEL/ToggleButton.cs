using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// Base of toggle buttons: drives the Toggle on the same object and hears its changes.
    /// </summary>
    public class ToggleButton : MonoBehaviour
    {
        Toggle toggle;

        protected virtual void Awake()
        {
            toggle = GetComponent<Toggle>();
            if (toggle != null)
            {
                toggle.onValueChanged.AddListener(OnValueChanged);
            }
        }

        /// <summary>
        /// Called whenever the toggle value changes, by a tap or by SetToggle.
        /// </summary>
        protected virtual void OnValueChanged(bool param)
        {
        }

        protected void SetToggle(bool value)
        {
            if (toggle != null)
            {
                toggle.isOn = value;
            }
        }
    }
}
