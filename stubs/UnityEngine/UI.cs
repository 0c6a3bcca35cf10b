// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): Canvas, CanvasGroup, Graphic, Image, Text, Button, Toggle, HorizontalLayoutGroup.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    /// <summary>Group settings for the UI below it.</summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    /// <summary>Visible UI element; a click target when raycastTarget is true.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    /// <summary>Base of Button and Toggle.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>Interactable, active and enabled, and no CanvasGroup above says otherwise.</summary>
        internal bool IsInteractable()
        {
            if (!interactable || !isActiveAndEnabled)
            {
                return false;
            }
            for (Transform t = transform; t is not null; t = t.parent_transform)
            {
                foreach (Component c in t.game_object.components)
                {
                    if (c is CanvasGroup group && group.enabled && !group.interactable)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>A click invokes onClick when interactable.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    /// <summary>A click flips isOn when interactable; changes raise onValueChanged.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        private bool is_on = true;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => is_on;
            set
            {
                if (is_on == value)
                {
                    return;
                }
                is_on = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    /// <summary>
    /// Places its active children side by side, spacing apart, centred in its rectangle (as with
    /// childAlignment MiddleCenter), each frame; the children keep their sizes.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }

        private void LateUpdate()
        {
            var items = new List<RectTransform>();
            float x = spacing / 2f;
            foreach (Transform child in transform.children)
            {
                if (child.game_object.active_self && child is RectTransform item)
                {
                    items.Add(item);
                    x -= (item.rect.width + spacing) / 2f;
                }
            }
            Vector2 center = ((RectTransform)transform).rect.center;
            foreach (RectTransform item in items)
            {
                Rect r = item.rect;
                item.localPosition = new Vector3(center.x + x - r.x, center.y - r.center.y, item.localPosition.z);
                x += r.width + spacing;
            }
        }
    }
}
