// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer down/up/click dispatch from touches to UI elements.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>Sends pointer events to the top-most UI element under touch 0; a click needs press and release on the same element.</summary>
    internal static class UiInput
    {
        private static GameObject pressed;
        private static GameObject click_target;

        internal static void Dispatch()
        {
            if (Input.current.Length == 0)
            {
                return;
            }
            Touch touch = Input.current[0];
            var data = new PointerEventData { position = touch.position };
            if (touch.phase == TouchPhase.Began)
            {
                GameObject hit = HitTest(touch.position);
                Handlers<IPointerClickHandler>(hit, out click_target);
                foreach (IPointerDownHandler handler in Handlers<IPointerDownHandler>(hit, out pressed))
                {
                    Call(() => handler.OnPointerDown(data));
                }
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (pressed is not null && !pressed.destroyed)
                {
                    foreach (IPointerUpHandler handler in Handlers<IPointerUpHandler>(pressed, out _))
                    {
                        Call(() => handler.OnPointerUp(data));
                    }
                }
                pressed = null;
                List<IPointerClickHandler> clicked = Handlers<IPointerClickHandler>(HitTest(touch.position), out GameObject released);
                if (touch.phase == TouchPhase.Ended && released is not null && released == click_target)
                {
                    foreach (IPointerClickHandler handler in clicked)
                    {
                        Call(() => handler.OnPointerClick(data));
                    }
                }
                click_target = null;
            }
        }

        private static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        /// <summary>Handlers of the first object from hit upward that has active, enabled ones.</summary>
        private static List<T> Handlers<T>(GameObject hit, out GameObject target)
        {
            var found = new List<T>();
            target = null;
            for (Transform t = hit?.transform_component; t is not null; t = t.parent_transform)
            {
                foreach (Component c in t.game_object.components)
                {
                    if (c is T handler && !c.destroyed && (c is not Behaviour b || b.isActiveAndEnabled))
                    {
                        found.Add(handler);
                    }
                }
                if (found.Count > 0)
                {
                    target = t.game_object;
                    break;
                }
            }
            return found;
        }

        /// <summary>Last object, depth first (children above parents, later roots above earlier), with a raycast target holding the point.</summary>
        internal static GameObject HitTest(Vector2 point)
        {
            GameObject best = null;
            foreach (GameObject root in Engine.roots.ToArray())
            {
                Visit(root.transform_component, false, point, ref best);
            }
            return best;
        }

        private static void Visit(Transform t, bool blocked, Vector2 point, ref GameObject best)
        {
            GameObject go = t.game_object;
            if (!go.active_self || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is CanvasGroup group && group.enabled_flag && !group.blocksRaycasts)
                {
                    blocked = true;
                }
            }
            if (!blocked && t is RectTransform rt)
            {
                foreach (Component c in go.components)
                {
                    if (c is Graphic graphic && graphic.enabled_flag && graphic.raycastTarget && !graphic.destroyed)
                    {
                        if (rt.GetScreenRect().Contains(point))
                        {
                            best = go;
                        }
                        break;
                    }
                }
            }
            foreach (Transform child in t.children)
            {
                Visit(child, blocked, point, ref best);
            }
        }

        internal static void Reset()
        {
            pressed = null;
            click_target = null;
        }
    }
}
