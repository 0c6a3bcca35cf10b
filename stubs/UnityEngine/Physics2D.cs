// Stand-in for the Unity engine (UnityEngine): 2D colliders, rigidbodies, ray and line casts, layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>2D collider; its shape is an axis-aligned box in world space.</summary>
    public class Collider2D : Behaviour
    {
        /// <summary>World box (empty for a shapeless collider).</summary>
        internal virtual Rect WorldBox()
        {
            Vector3 p = transform.position;
            return new Rect(p.x, p.y, 0f, 0f);
        }

        public bool OverlapPoint(Vector2 point)
        {
            Rect box = WorldBox();
            return point.x >= box.xMin && point.x <= box.xMax && point.y >= box.yMin && point.y <= box.yMax && box.width > 0f && box.height > 0f;
        }
    }

    /// <summary>Box collider: world box = position + offset*lossyScale, size*|lossyScale| (rotation ignored).</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        public Vector2 offset { get; set; } = Vector2.zero;

        /// <summary>
        /// The box keeps its axis alignment even when the transform is rotated, unlike Unity, where
        /// a BoxCollider2D turns with its transform.
        /// </summary>
        internal override Rect WorldBox()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            float w = size.x * Math.Abs(s.x);
            float h = size.y * Math.Abs(s.y);
            float cx = p.x + offset.x * s.x;
            float cy = p.y + offset.y * s.y;
            return new Rect(cx - w / 2f, cy - h / 2f, w, h);
        }
    }

    /// <summary>Moves its object by velocity each frame; a non-kinematic body gets trigger messages.</summary>
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// In this stub only velocity moves a body, with no gravity, mass or collision response; in
        /// Unity a non-kinematic body also falls under its gravityScale.
        /// </summary>
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
    }

    public class Collision2D
    {
    }

    public struct RaycastHit
    {
    }

    /// <summary>Result of a cast; true as a bool when something was hit.</summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Transform transform => collider is null ? null : collider.transform;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider is not null;
        }
    }

    /// <summary>Layer bit mask; layer names come from the host's table.</summary>
    [Serializable]
    public struct LayerMask
    {
        private int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        /// <summary>Layer number for a name, -1 when unknown.</summary>
        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> pair in UnityHost.layers)
            {
                if (pair.Value == layerName)
                {
                    return pair.Key;
                }
            }
            return -1;
        }
    }

    /// <summary>Queries over the active, enabled colliders.</summary>
    public static class Physics2D
    {
        /// <summary>Nearest hit along the ray; a zero direction finds the collider under the point (lowest z, ties to the later created).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            if (direction.sqrMagnitude == 0f)
            {
                return PhysicsWorld.PointHit(origin, layerMask);
            }
            Vector2 d = direction.normalized;
            if (float.IsInfinity(distance))
            {
                distance = 1e6f;
            }
            return PhysicsWorld.SegmentHit(origin, origin + d * distance, layerMask);
        }

        /// <summary>Nearest hit on the segment from start to end.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
        {
            return PhysicsWorld.SegmentHit(start, end, layerMask);
        }
    }
}

namespace UnityEngine
{
    /// <summary>Bodies, overlaps and casts behind Physics2D.</summary>
    internal static class PhysicsWorld
    {
        private static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        private static bool Usable(Collider2D c)
        {
            return !c.destroyed && c.enabled_flag && c.game_object.activeInHierarchy;
        }

        private static List<Collider2D> Colliders(int layer_mask)
        {
            var found = new List<Collider2D>();
            foreach (Component c in Engine.components)
            {
                // A mask of -1 keeps every layer, including the Ignore Raycast layer; Unity's
                // default cast mask, Physics2D.DefaultRaycastLayers, leaves that layer out.
                if (c is Collider2D collider && Usable(collider) && (layer_mask & (1 << collider.game_object.layer)) != 0)
                {
                    found.Add(collider);
                }
            }
            return found;
        }

        /// <summary>Rigidbody2D on the collider's object or the nearest parent.</summary>
        private static Rigidbody2D BodyOf(Collider2D c)
        {
            for (Transform t = c.transform; t is not null; t = t.parent_transform)
            {
                Rigidbody2D body = t.game_object.GetComponent<Rigidbody2D>();
                if (body is not null)
                {
                    return body;
                }
            }
            return null;
        }

        private static bool Overlap(Rect a, Rect b)
        {
            return a.width > 0f && a.height > 0f && b.width > 0f && b.height > 0f
                && a.xMin < b.xMax && b.xMin < a.xMax && a.yMin < b.yMax && b.yMin < a.yMax;
        }

        /// <summary>After the frame's updates: bodies move by velocity, new overlaps send OnTriggerEnter2D to both sides.</summary>
        internal static void Step(float dt)
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (c is Rigidbody2D body && !body.destroyed && body.game_object.activeInHierarchy && body.velocity.sqrMagnitude > 0f)
                {
                    Transform t = body.transform;
                    Vector3 p = t.position;
                    t.position = new Vector3(p.x + body.velocity.x * dt, p.y + body.velocity.y * dt, p.z);
                }
            }
            List<Collider2D> colliders = Colliders(-1);
            var bodies = new Rigidbody2D[colliders.Count];
            var boxes = new Rect[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
            {
                bodies[i] = BodyOf(colliders[i]);
                boxes[i] = colliders[i].WorldBox();
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var started = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody2D a = bodies[i];
                    Rigidbody2D b = bodies[j];
                    if (ReferenceEquals(a, b))
                    {
                        continue;
                    }
                    bool dynamic = (a is not null && !a.isKinematic) || (b is not null && !b.isKinematic);
                    if (!dynamic || !Overlap(boxes[i], boxes[j]))
                    {
                        continue;
                    }
                    var pair = (colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!overlaps.Contains(pair))
                    {
                        started.Add(pair);
                    }
                }
            }
            // Pairs that stop overlapping are simply dropped here, with no OnTriggerStay2D or
            // OnTriggerExit2D, which Unity sends while the overlap lasts and when it ends.
            overlaps = now;
            foreach ((Collider2D a, Collider2D b) in started)
            {
                Notify(a, b);
                Notify(b, a);
            }
        }

        private static void Notify(Collider2D self, Collider2D other)
        {
            if (self.destroyed || other.destroyed)
            {
                return;
            }
            // Every new overlap is reported as OnTriggerEnter2D because this stub has no isTrigger
            // flag; Unity sends OnTriggerEnter2D only when one of the colliders is a trigger, and
            // otherwise sends OnCollisionEnter2D.
            Engine.SendToGameObject(self.game_object, "OnTriggerEnter2D", other);
            Rigidbody2D body = BodyOf(self);
            if (body is not null && !ReferenceEquals(body.game_object, self.game_object))
            {
                Engine.SendToGameObject(body.game_object, "OnTriggerEnter2D", other);
            }
        }

        internal static RaycastHit2D PointHit(Vector2 point, int layer_mask)
        {
            Collider2D best = null;
            float best_z = 0f;
            foreach (Collider2D c in Colliders(layer_mask))
            {
                if (!c.OverlapPoint(point))
                {
                    continue;
                }
                float z = c.transform.position.z;
                if (best is null || z <= best_z)
                {
                    best = c;
                    best_z = z;
                }
            }
            return best is null ? default : new RaycastHit2D { collider = best, point = point, distance = 0f, fraction = 0f };
        }

        /// <summary>Nearest collider crossed by the segment (one containing start is hit at once).</summary>
        internal static RaycastHit2D SegmentHit(Vector2 start, Vector2 end, int layer_mask)
        {
            Vector2 d = end - start;
            Collider2D best = null;
            float best_t = float.MaxValue;
            foreach (Collider2D c in Colliders(layer_mask))
            {
                Rect box = c.WorldBox();
                if (box.width <= 0f || box.height <= 0f)
                {
                    continue;
                }
                if (Clip(start.x, d.x, box.xMin, box.xMax, out float x0, out float x1) && Clip(start.y, d.y, box.yMin, box.yMax, out float y0, out float y1))
                {
                    float t0 = Math.Max(Math.Max(x0, y0), 0f);
                    float t1 = Math.Min(Math.Min(x1, y1), 1f);
                    if (t0 <= t1 && t0 < best_t)
                    {
                        best = c;
                        best_t = t0;
                    }
                }
            }
            if (best is null)
            {
                return default;
            }
            Vector2 point = start + d * best_t;
            return new RaycastHit2D { collider = best, point = point, distance = d.magnitude * best_t, fraction = best_t };
        }

        /// <summary>Parameter range where p + t*d lies in [min, max] on one axis.</summary>
        private static bool Clip(float p, float d, float min, float max, out float t0, out float t1)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                t0 = float.MinValue;
                t1 = float.MaxValue;
                return p >= min && p <= max;
            }
            float a = (min - p) / d;
            float b = (max - p) / d;
            t0 = Math.Min(a, b);
            t1 = Math.Max(a, b);
            return true;
        }

        internal static void Reset()
        {
            overlaps = new HashSet<(Collider2D, Collider2D)>();
        }
    }
}
