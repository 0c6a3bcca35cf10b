// Stand-in for the Unity engine (UnityEngine): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Object in a scene: a Transform plus components.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transform_component;
        internal bool active_self = true;
        internal bool dont_destroy;
        private string tag_name = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            object_name = name;
            transform_component = new Transform();
            transform_component.game_object = this;
            components.Add(transform_component);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform => transform_component;
        public GameObject gameObject => this;

        public string tag
        {
            get => tag_name;
            // Any string is stored as the tag here; Unity throws when the tag is not defined in
            // the project's tag list.
            set => tag_name = value;
        }

        /// <summary>
        /// Any int is stored as the layer in this stub; Unity accepts only 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => active_self;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform_component; t is not null; t = t.parent_transform)
                {
                    if (!t.game_object.active_self)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active_self == value)
            {
                return;
            }
            active_self = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component (and those its [RequireComponent] names); Awake/OnEnable run at once when active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform))
                {
                    Engine.MakeRectTransform(this);
                }
                return transform_component;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed is not null && GetComponent(needed) is null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component component = Engine.CreateComponent(this, componentType);
            Engine.RefreshComponent(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>First T on this object or its children, depth first; active objects only unless asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (T found in Engine.ComponentsInChildren<T>(this, includeInactive))
            {
                return found;
            }
            return default;
        }

        /// <summary>Every T on this object and its children, depth first; active objects only unless asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return new List<T>(Engine.ComponentsInChildren<T>(this, includeInactive)).ToArray();
        }
    }
}
