using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// A message on screen until HideMessage.
    /// </summary>
    public class WarningPanel : MonoBehaviour
    {
        /// <summary>
        /// Puts the message on screen. The text does not catch taps, so what lies below still
        /// gets them.
        /// </summary>
        public static WarningPanel Show(string message)
        {
            var panel_object = new GameObject("WarningPanel", typeof(RectTransform));
            var text = panel_object.AddComponent<Text>();
            text.text = message;
            text.raycastTarget = false;
            return panel_object.AddComponent<WarningPanel>();
        }

        /// <summary>
        /// Removes the panel. Calling it again later does nothing.
        /// </summary>
        public void HideMessage()
        {
            if (this)
            {
                Destroy(gameObject);
            }
        }
    }
}
