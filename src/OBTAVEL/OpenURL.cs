/*
 * Opens the URL field with Application.OpenURL when clicked. The default can be changed on each
 * instance in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Open URL Button")]
    public class OpenURL : PointerClickBase
    {
        public string URL = "http://www.publisher.example/";

        public override void Click(PointerEventData eventData = null)
        {
            Application.OpenURL(URL);
        }
    }
}
