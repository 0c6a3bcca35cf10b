// Stand-in for the Unity engine (UnityEngine): Instantiate's deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Clones objects as Unity's Instantiate does: serialized fields copied, references inside the original remapped.</summary>
    internal static class Cloner
    {
        private static readonly Assembly engine_assembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, List<FieldInfo>> field_cache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).game_object;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.BeginDefer();
            try
            {
                GameObject clone = CloneTree(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component from && from is not Transform)
                    {
                        CopyFields(from, pair.Value, map);
                    }
                }
                clone.object_name = source.name + "(Clone)";
                Engine.SetParent(clone.transform_component, parent, false);
                return (Object)map[original];
            }
            finally
            {
                Engine.EndDefer();
            }
        }

        /// <summary>Creates the objects and components (fields not yet copied); activeSelf, tag, layer and local transform copied.</summary>
        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name);
            clone.active_self = source.active_self;
            clone.tag = source.tag;
            clone.layer = source.layer;
            Transform s = source.transform_component;
            if (s is RectTransform sr)
            {
                Engine.MakeRectTransform(clone);
                var cr = (RectTransform)clone.transform_component;
                cr.anchor_min = sr.anchor_min;
                cr.anchor_max = sr.anchor_max;
                cr.pivot_point = sr.pivot_point;
                cr.size_delta = sr.size_delta;
                cr.anchored_position = sr.anchored_position;
            }
            Transform t = clone.transform_component;
            t.local_position = s.local_position;
            t.local_rotation = s.local_rotation;
            t.local_scale = s.local_scale;
            map[source] = clone;
            map[s] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = Engine.CreateComponent(clone, c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabled_flag = b.enabled_flag;
                }
                map[c] = copy;
            }
            Engine.Refresh(clone);
            foreach (Transform child in s.children)
            {
                GameObject child_clone = CloneTree(child.game_object, map);
                Transform ct = child_clone.transform_component;
                Engine.roots.Remove(child_clone);
                ct.parent_transform = t;
                t.children.Add(ct);
            }
            return clone;
        }

        /// <summary>Fields Instantiate copies: every field of engine types, public and [SerializeField] ones of script types.</summary>
        private static List<FieldInfo> Fields(Type type)
        {
            if (field_cache.TryGetValue(type, out List<FieldInfo> cached))
            {
                return cached;
            }
            var fields = new List<FieldInfo>();
            for (Type t = type; t is not null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = t.Assembly == engine_assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsNonSerialized(f) || f.IsInitOnly && !engine)
                    {
                        continue;
                    }
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        fields.Add(f);
                    }
                }
            }
            field_cache[type] = fields;
            return fields;
        }

        /// <summary>True for a [NonSerialized] field.</summary>
        internal static bool IsNonSerialized(FieldInfo f)
        {
#pragma warning disable SYSLIB0050
            return (f.Attributes & FieldAttributes.NotSerialized) != 0;
#pragma warning restore SYSLIB0050
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out object mapped) ? mapped : obj;
                case string _:
                // Delegates are passed on shared; Unity does not serialize delegate fields, so its
                // clone keeps what its own constructor set.
                case Delegate _:
                    return value;
            }
            Type type = value.GetType();
            // A struct is copied as a whole, so arrays, lists or class objects held in it stay
            // shared with the original, where Unity copies them by value.
            if (type.IsValueType)
            {
                return value;
            }
            // An object already copied is reused, so two fields that shared one plain object still
            // share its copy; Unity serializes such objects inline, giving each field its own
            // copy.
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == engine_assembly)
            {
                object copy = CreateInstance(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference type is shared with the original; Unity does not serialize it,
            // so its clone holds the value its constructor gave.
            return value;
        }

        private static object CreateInstance(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) is null
                ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
        }
    }
}
