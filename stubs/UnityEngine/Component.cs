// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Part of a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject game_object;

        public Transform transform => game_object?.transform_component;
        public GameObject gameObject => game_object;

        public string tag
        {
            get => game_object.tag;
            set => game_object.tag = value;
        }

        internal override string GetName() => game_object is null ? object_name : game_object.name;

        internal override void SetName(string value)
        {
            if (game_object is null)
            {
                object_name = value;
            }
            else
            {
                game_object.name = value;
            }
        }

        public T GetComponent<T>() => game_object.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => game_object.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => game_object.GetComponentsInChildren<T>(includeInactive);
    }

    /// <summary>Component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool enabled_flag = true;

        /// <summary>Toggling calls OnEnable/OnDisable on MonoBehaviours.</summary>
        public bool enabled
        {
            get => enabled_flag;
            set
            {
                if (enabled_flag == value)
                {
                    return;
                }
                enabled_flag = value;
                if (game_object is not null)
                {
                    Engine.RefreshComponent(this);
                }
            }
        }

        public bool isActiveAndEnabled => enabled_flag && game_object is not null && !destroyed && game_object.activeInHierarchy;
    }

    /// <summary>Script component: messages (Awake, Start, Update...) are found by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool running;
        internal bool started;
        internal bool start_queued;
        internal Action update_call;
        internal Action late_update_call;
        internal bool calls_resolved;

        /// <summary>Runs the routine up to its first yield now, then once per frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvoke(this, methodName);
        }
    }
}
