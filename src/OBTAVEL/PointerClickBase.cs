using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    /// <summary>
    /// Base of click buttons: a tap on the object calls Click.
    /// </summary>
    public class PointerClickBase : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Nothing to set up here. Subclasses hide it with new and call base.Awake.
        /// </summary>
        protected void Awake()
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Click(eventData);
        }

        public virtual void Click(PointerEventData eventData = null)
        {
        }
    }
}
