// Stand-in for the Unity engine (UnityEngine): Object, ScriptableObject, TextAsset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of every engine object; false as a bool and equal to null once destroyed.</summary>
    public class Object
    {
        internal bool destroyed;
        internal string object_name = "";

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => object_name;

        internal virtual void SetName(string value)
        {
            object_name = value;
        }

        /// <summary>Destroys the object at the end of the frame (OnDisable, OnDestroy; children too).</summary>
        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        /// <summary>Keeps the object's root through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is null)
            {
                return;
            }
            Transform root = go.transform;
            while (root.parent_transform is not null)
            {
                root = root.parent_transform;
            }
            root.gameObject.dont_destroy = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent);
        }

        /// <summary>First live component of type T on an active object (enabled if a Behaviour).</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Engine.FindAll<T>())
            {
                return found;
            }
            return null;
        }

        /// <summary>Every live component of type T on active objects, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Engine.FindAll<T>()).ToArray();
        }

        public static implicit operator bool(Object exists)
        {
            return exists is not null && !exists.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null;
            bool b_null = b is null;
            if (a_null && b_null)
            {
                return true;
            }
            if (b_null)
            {
                return a.destroyed;
            }
            if (a_null)
            {
                return b.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other is null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    /// <summary>Data object not attached to a GameObject.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }

    /// <summary>Text or binary file loaded through Resources.</summary>
    public class TextAsset : Object
    {
        internal byte[] data = Array.Empty<byte>();

        public TextAsset()
        {
        }

        public string text => WWW.Decode(data);
        public byte[] bytes => data;
    }
}
