// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale in a parent/children hierarchy.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parent_transform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local_position = Vector3.zero;
        internal Quaternion local_rotation = Quaternion.identity;
        internal Vector3 local_scale = Vector3.one;

        internal virtual Vector3 GetLocalPosition() => local_position;

        internal virtual void SetLocalPosition(Vector3 value)
        {
            local_position = value;
        }

        public Vector3 localPosition
        {
            get => GetLocalPosition();
            set => SetLocalPosition(value);
        }

        public Vector3 position
        {
            get => parent_transform is null ? GetLocalPosition() : parent_transform.TransformPoint(GetLocalPosition());
            set => SetLocalPosition(parent_transform is null ? value : parent_transform.InverseTransformPoint(value));
        }

        public Quaternion localRotation
        {
            get => local_rotation;
            set => local_rotation = value;
        }

        public Quaternion rotation
        {
            get => parent_transform is null ? local_rotation : parent_transform.rotation * local_rotation;
            set => local_rotation = parent_transform is null ? value : Quaternion.Inverse(parent_transform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => local_rotation.eulerAngles;
            set => local_rotation = Quaternion.Euler(value);
        }

        public Vector3 localScale
        {
            get => local_scale;
            set => local_scale = value;
        }

        public Vector3 lossyScale => parent_transform is null ? local_scale : Vector3.Scale(parent_transform.lossyScale, local_scale);

        /// <summary>Setting keeps the world position.</summary>
        public Transform parent
        {
            get => parent_transform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Engine.SetParent(this, parent, worldPositionStays);
        }

        /// <summary>Enumerates the children (a copy taken when enumeration starts).</summary>
        public IEnumerator GetEnumerator()
        {
            // Enumeration is the only way to reach the children here: this stub has no childCount,
            // GetChild or Find, which Unity's Transform provides.
            return children.ToArray().GetEnumerator();
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = GetLocalPosition() + local_rotation * Vector3.Scale(local_scale, p);
            return parent_transform is null ? v : parent_transform.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 v = parent_transform is null ? world : parent_transform.InverseTransformPoint(world);
            v = Quaternion.Inverse(local_rotation) * (v - GetLocalPosition());
            return new Vector3(Div(v.x, local_scale.x), Div(v.y, local_scale.y), Div(v.z, local_scale.z));
        }

        internal static float Div(float a, float b) => b == 0f ? 0f : a / b;
    }

    /// <summary>UI transform: a rectangle placed by anchors, pivot, anchored position and size in its parent's rect.</summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 anchor_min = new Vector2(0.5f, 0.5f);
        internal Vector2 anchor_max = new Vector2(0.5f, 0.5f);
        internal Vector2 pivot_point = new Vector2(0.5f, 0.5f);
        internal Vector2 anchored_position = Vector2.zero;
        internal Vector2 size_delta = new Vector2(100f, 100f);

        public Vector2 anchorMin { get => anchor_min; set => anchor_min = value; }
        public Vector2 anchorMax { get => anchor_max; set => anchor_max = value; }
        public Vector2 pivot { get => pivot_point; set => pivot_point = value; }
        public Vector2 anchoredPosition { get => anchored_position; set => anchored_position = value; }
        public Vector2 sizeDelta { get => size_delta; set => size_delta = value; }

        /// <summary>True when there is no RectTransform parent: the rect is the whole screen.</summary>
        internal bool IsRoot => parent_transform is not RectTransform;

        /// <summary>The rectangle in local space, relative to the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-pivot_point.x * size.x, -pivot_point.y * size.y, size.x, size.y);
            }
        }

        private Vector2 Size()
        {
            if (IsRoot)
            {
                return new Vector2(Screen.width, Screen.height);
            }
            Rect parent_rect = ((RectTransform)parent_transform).rect;
            return new Vector2(
                parent_rect.width * (anchor_max.x - anchor_min.x) + size_delta.x,
                parent_rect.height * (anchor_max.y - anchor_min.y) + size_delta.y);
        }

        /// <summary>Point in the parent's local space that anchoredPosition is measured from.</summary>
        private Vector2 AnchorReference()
        {
            if (IsRoot)
            {
                return new Vector2(Screen.width * pivot_point.x, Screen.height * pivot_point.y);
            }
            Rect p = ((RectTransform)parent_transform).rect;
            return new Vector2(
                p.x + p.width * (anchor_min.x + (anchor_max.x - anchor_min.x) * pivot_point.x),
                p.y + p.height * (anchor_min.y + (anchor_max.y - anchor_min.y) * pivot_point.y));
        }

        internal override Vector3 GetLocalPosition()
        {
            if (IsRoot)
            {
                Vector2 screen_pivot = AnchorReference();
                return new Vector3(screen_pivot.x, screen_pivot.y, local_position.z);
            }
            Vector2 reference = AnchorReference();
            return new Vector3(reference.x + anchored_position.x, reference.y + anchored_position.y, local_position.z);
        }

        internal override void SetLocalPosition(Vector3 value)
        {
            local_position = value;
            if (!IsRoot)
            {
                Vector2 reference = AnchorReference();
                anchored_position = new Vector2(value.x - reference.x, value.y - reference.y);
            }
        }

        /// <summary>Host helper: the rectangle on screen in pixels (root = the whole screen).</summary>
        public Rect GetScreenRect()
        {
            Rect r = rect;
            Vector3 a = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            Vector3 b = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
            Vector3 c = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            Vector3 d = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            float x0 = Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x));
            float x1 = Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x));
            float y0 = Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y));
            float y1 = Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y));
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }
    }
}
