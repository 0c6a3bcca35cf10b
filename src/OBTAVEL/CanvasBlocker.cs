using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    /// <summary>
    /// A screen cover that catches taps and reports them through the static OnClick.
    /// </summary>
    public class CanvasBlocker : MonoBehaviour, IPointerClickHandler
    {
        public static event Action OnClick;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (OnClick != null)
            {
                OnClick();
            }
        }
    }
}
