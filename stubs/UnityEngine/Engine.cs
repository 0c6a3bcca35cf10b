// Stand-in for the Unity engine (UnityEngine): the internal player loop (objects, messages, coroutines, invokes, destroys, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A pending Invoke/InvokeRepeating.</summary>
    internal sealed class InvokeEntry
    {
        internal MonoBehaviour owner;
        internal string method;
        internal float due;
        internal float repeat;
        internal bool cancelled;
    }

    /// <summary>State and frame loop of the player.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> to_start = new List<MonoBehaviour>();
        private static readonly List<Object> to_destroy = new List<Object>();
        private static readonly List<GameObject> deferred = new List<GameObject>();
        private static readonly HashSet<GameObject> deferred_set = new HashSet<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        private static List<(MethodInfo method, RuntimeInitializeLoadType when)> init_methods;
        private static int defer_depth;
        private static bool needs_compact;
        internal static string active_scene = "";
        internal static string pending_scene;

        // ---- objects and components ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            roots.Add(go);
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.game_object = go;
            go.components.Add(component);
            components.Add(component);
            if (component is MonoBehaviour mb)
            {
                behaviours.Add(mb);
            }
            return component;
        }

        /// <summary>Replaces the object's Transform with a RectTransform, keeping parent and children.</summary>
        internal static void MakeRectTransform(GameObject go)
        {
            Transform old = go.transform_component;
            if (old is RectTransform)
            {
                return;
            }
            var rt = new RectTransform { game_object = go };
            rt.parent_transform = old.parent_transform;
            if (old.parent_transform is not null)
            {
                List<Transform> siblings = old.parent_transform.children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform child in old.children)
            {
                child.parent_transform = rt;
                rt.children.Add(child);
            }
            rt.local_rotation = old.local_rotation;
            rt.local_scale = old.local_scale;
            rt.local_position = old.local_position;
            go.components[0] = rt;
            go.transform_component = rt;
            int index = components.IndexOf(old);
            if (index >= 0)
            {
                components[index] = rt;
            }
            old.destroyed = true;
        }

        internal static void SetParent(Transform child, Transform parent, bool world_position_stays)
        {
            if (ReferenceEquals(child.parent_transform, parent))
            {
                return;
            }
            for (Transform p = parent; p is not null; p = p.parent_transform)
            {
                if (ReferenceEquals(p, child))
                {
                    Debug.LogError("SetParent: a transform cannot be its own ancestor.");
                    return;
                }
            }
            Vector3 world_position = child.position;
            Quaternion world_rotation = child.rotation;
            Vector3 world_scale = child.lossyScale;
            if (child.parent_transform is null)
            {
                roots.Remove(child.game_object);
            }
            else
            {
                child.parent_transform.children.Remove(child);
            }
            child.parent_transform = parent;
            if (parent is null)
            {
                roots.Add(child.game_object);
            }
            else
            {
                parent.children.Add(child);
            }
            if (world_position_stays)
            {
                child.rotation = world_rotation;
                child.position = world_position;
                Vector3 parent_scale = parent is null ? Vector3.one : parent.lossyScale;
                child.local_scale = new Vector3(
                    Transform.Div(world_scale.x, parent_scale.x),
                    Transform.Div(world_scale.y, parent_scale.y),
                    Transform.Div(world_scale.z, parent_scale.z));
            }
            Refresh(child.game_object);
        }

        /// <summary>Live components of type T on active objects (enabled if Behaviours), in creation order.</summary>
        internal static List<T> FindAll<T>() where T : Object
        {
            var found = new List<T>();
            if (typeof(T) == typeof(GameObject) || typeof(T) == typeof(Object))
            {
                foreach (GameObject go in objects)
                {
                    if (!go.destroyed && go.activeInHierarchy && go is T t)
                    {
                        found.Add(t);
                    }
                }
                return found;
            }
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (c is T t && !c.destroyed && c.game_object.activeInHierarchy && (c is not Behaviour b || b.enabled_flag))
                {
                    found.Add(t);
                }
            }
            return found;
        }

        internal static List<T> ComponentsInChildren<T>(GameObject go, bool include_inactive)
        {
            var found = new List<T>();
            if (include_inactive || go.activeInHierarchy)
            {
                CollectComponents(go.transform_component, include_inactive, found);
            }
            return found;
        }

        private static void CollectComponents<T>(Transform t, bool include_inactive, List<T> found)
        {
            foreach (Component c in t.game_object.components)
            {
                if (c is T match && !c.destroyed)
                {
                    found.Add(match);
                }
            }
            foreach (Transform child in t.children)
            {
                if (include_inactive || child.game_object.active_self)
                {
                    CollectComponents(child, include_inactive, found);
                }
            }
        }

        // ---- activation: Awake, OnEnable, OnDisable ----

        internal static void BeginDefer()
        {
            defer_depth++;
        }

        /// <summary>Ends a scene build or Instantiate: Awake/OnEnable for what was created or changed meanwhile.</summary>
        internal static void EndDefer()
        {
            if (--defer_depth > 0)
            {
                return;
            }
            while (deferred.Count > 0)
            {
                GameObject[] list = deferred.ToArray();
                deferred.Clear();
                deferred_set.Clear();
                foreach (GameObject go in list)
                {
                    if (!go.destroyed)
                    {
                        RefreshTree(go.transform_component);
                    }
                }
            }
        }

        /// <summary>Brings the behaviours of an object and its children in line with their active/enabled state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (defer_depth > 0)
            {
                if (deferred_set.Add(go))
                {
                    deferred.Add(go);
                }
                return;
            }
            RefreshTree(go.transform_component);
        }

        internal static void RefreshComponent(Component component)
        {
            if (component is not MonoBehaviour mb)
            {
                return;
            }
            if (defer_depth > 0)
            {
                Refresh(mb.game_object);
                return;
            }
            RefreshBehaviour(mb, mb.game_object.activeInHierarchy);
        }

        private static void RefreshTree(Transform t)
        {
            GameObject go = t.game_object;
            if (go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    RefreshBehaviour(mb, active);
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                RefreshTree(child);
            }
        }

        private static void RefreshBehaviour(MonoBehaviour mb, bool active)
        {
            if (mb.destroyed)
            {
                return;
            }
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake", null);
                if (mb.destroyed)
                {
                    return;
                }
                active = mb.game_object.activeInHierarchy;
            }
            bool should_run = active && mb.enabled_flag && !mb.game_object.destroyed;
            if (should_run && !mb.running)
            {
                mb.running = true;
                if (!mb.started && !mb.start_queued)
                {
                    mb.start_queued = true;
                    to_start.Add(mb);
                }
                Send(mb, "OnEnable", null);
            }
            else if (!should_run && mb.running)
            {
                mb.running = false;
                Send(mb, "OnDisable", null);
            }
            if (!active)
            {
                StopCoroutines(mb);
            }
        }

        // ---- messages ----

        private static MethodInfo FindMessage(Type type, string name, int arguments)
        {
            var key = (type, name, arguments);
            if (messages.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t is not null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == arguments && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found is not null)
                {
                    break;
                }
            }
            messages[key] = found;
            return found;
        }

        /// <summary>Calls the named message (no argument when arg is null, else one) and returns its result.</summary>
        internal static object Send(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo method = arg is null ? FindMessage(mb.GetType(), name, 0) : FindMessage(mb.GetType(), name, 1) ?? FindMessage(mb.GetType(), name, 0);
            if (method is null)
            {
                return null;
            }
            try
            {
                return method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Report(e);
            }
            return null;
        }

        internal static void SendToGameObject(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    Send(mb, name, arg);
                }
            }
        }

        internal static void Broadcast(string name, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.awoken && !mb.destroyed && mb.game_object.activeInHierarchy)
                {
                    Send(mb, name, arg);
                }
            }
        }

        internal static void Report(Exception e)
        {
            UnityHost.exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- frame ----

        internal static void Start(string first_scene)
        {
            List<(MethodInfo method, RuntimeInitializeLoadType when)> methods = InitMethods();
            foreach (var (method, when) in methods)
            {
                if (when == RuntimeInitializeLoadType.BeforeSceneLoad)
                {
                    RunStatic(method);
                }
            }
            LoadSceneNow(first_scene);
            foreach (var (method, when) in methods)
            {
                // Every load type other than BeforeSceneLoad runs only after the first scene is
                // built in this stub, whereas Unity runs its early load types, such as
                // SubsystemRegistration and AfterAssembliesLoaded, before the first scene loads.
                if (when != RuntimeInitializeLoadType.BeforeSceneLoad)
                {
                    RunStatic(method);
                }
            }
        }

        private static void RunStatic(MethodInfo method)
        {
            try
            {
                method.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        internal static void Step(float seconds)
        {
            Time.Advance(seconds);
            AudioSource.AdvanceAll(seconds);
            Input.BeginFrame();
            UiInput.Dispatch();
            RunStarts();
            RunUpdates(false);
            RunCoroutines();
            RunInvokes();
            RunUpdates(true);
            // This stub steps physics after LateUpdate, using the frame's delta time. Unity runs
            // its fixed-timestep physics earlier in the frame, before Update.
            PhysicsWorld.Step(Time.deltaTime);
            ProcessDestroys();
            if (pending_scene is not null)
            {
                string scene = pending_scene;
                pending_scene = null;
                LoadSceneNow(scene);
            }
        }

        private static void RunStarts()
        {
            while (to_start.Count > 0)
            {
                MonoBehaviour[] list = to_start.ToArray();
                to_start.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    mb.start_queued = false;
                    if (mb.destroyed || mb.started || !mb.running)
                    {
                        continue;
                    }
                    mb.started = true;
                    if (Send(mb, "Start", null) is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
            }
        }

        private static void RunUpdates(bool late)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started || !mb.running || mb.destroyed)
                {
                    continue;
                }
                if (!mb.calls_resolved)
                {
                    mb.calls_resolved = true;
                    mb.update_call = MakeCall(mb, "Update");
                    mb.late_update_call = MakeCall(mb, "LateUpdate");
                }
                Action call = late ? mb.late_update_call : mb.update_call;
                if (call is null)
                {
                    continue;
                }
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }

        private static Action MakeCall(MonoBehaviour mb, string name)
        {
            MethodInfo method = FindMessage(mb.GetType(), name, 0);
            if (method is null)
            {
                return null;
            }
            if (method.ReturnType == typeof(void))
            {
                return (Action)Delegate.CreateDelegate(typeof(Action), mb, method);
            }
            return () => Send(mb, name, null);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine is null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (mb.destroyed || mb.game_object is null || !mb.game_object.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, mb))
                {
                    co.done = true;
                }
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for (nested enumerators run at once).</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    ResumeWaiters(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waiting_for = yielded;
                co.yield_frame = Time.frameCount;
                if (yielded is WaitForSeconds wait)
                {
                    co.resume_time = Time.time + wait.seconds;
                }
                return;
            }
        }

        /// <summary>A coroutine waiting on one that just ended goes on in the same frame.</summary>
        private static void ResumeWaiters(Coroutine finished)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && ReferenceEquals(co.waiting_for, finished) && co.yield_frame < Time.frameCount)
                {
                    Advance(co);
                }
            }
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.waiting_for)
            {
                case WaitForSeconds _:
                    return Time.frameCount > co.yield_frame && Time.time >= co.resume_time;
                case WWW www:
                    // A download takes no simulated time: the frame waits for it.
                    www.Wait();
                    return true;
                case Coroutine other:
                    return other.done;
                default:
                    return Time.frameCount > co.yield_frame;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.game_object.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co))
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = mb, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry entry in invokes)
            {
                if (ReferenceEquals(entry.owner, mb) && (method is null || entry.method == method))
                {
                    entry.cancelled = true;
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (entry.cancelled || entry.owner.destroyed)
                {
                    entry.cancelled = true;
                    continue;
                }
                if (Time.time < entry.due)
                {
                    continue;
                }
                if (entry.repeat > 0f)
                {
                    entry.due += entry.repeat;
                    if (entry.due < Time.time)
                    {
                        entry.due = Time.time;
                    }
                }
                else
                {
                    entry.cancelled = true;
                }
                if (FindMessage(entry.owner.GetType(), entry.method, 0) is null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
                    continue;
                }
                Send(entry.owner, entry.method, null);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- destroys ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed; destroy the GameObject instead.");
                return;
            }
            if (!to_destroy.Contains(obj))
            {
                to_destroy.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            while (to_destroy.Count > 0)
            {
                Object[] list = to_destroy.ToArray();
                to_destroy.Clear();
                foreach (Object obj in list)
                {
                    DestroyNow(obj);
                }
            }
            if (needs_compact)
            {
                needs_compact = false;
                objects.RemoveAll(o => o.destroyed);
                roots.RemoveAll(o => o.destroyed);
                components.RemoveAll(c => c.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Component component)
            {
                DestroyComponent(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void CollectTree(Transform t, List<GameObject> all)
        {
            all.Add(t.game_object);
            foreach (Transform child in t.children)
            {
                CollectTree(child, all);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            CollectTree(go.transform_component, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.running && !mb.destroyed)
                    {
                        mb.running = false;
                        Send(mb, "OnDisable", null);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        Send(mb, "OnDestroy", null);
                    }
                }
            }
            Transform t = go.transform_component;
            if (t.parent_transform is null)
            {
                roots.Remove(go);
            }
            else
            {
                t.parent_transform.children.Remove(t);
            }
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    MarkDestroyed(c);
                }
            }
            needs_compact = true;
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                if (mb.running)
                {
                    mb.running = false;
                    Send(mb, "OnDisable", null);
                }
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy", null);
                }
            }
            component.game_object.components.Remove(component);
            MarkDestroyed(component);
            needs_compact = true;
        }

        private static void MarkDestroyed(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.running = false;
                StopCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }

        // ---- scenes ----

        internal static void LoadSceneNow(string name)
        {
            if (!UnityHost.scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.dont_destroy && !root.destroyed)
                {
                    QueueDestroy(root);
                }
            }
            ProcessDestroys();
            active_scene = name;
            BeginDefer();
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
            SceneManager.RaiseLoaded(name);
        }

        private static List<(MethodInfo, RuntimeInitializeLoadType)> InitMethods()
        {
            if (init_methods is not null)
            {
                return init_methods;
            }
            init_methods = new List<(MethodInfo, RuntimeInitializeLoadType)>();
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly assembly = queue.Dequeue();
                string name = assembly.GetName().Name ?? "";
                if (assembly.IsDynamic || Skip(name) || !seen.Add(name))
                {
                    continue;
                }
                foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
                {
                    if (!Skip(reference.Name ?? "") && !seen.Contains(reference.Name))
                    {
                        try
                        {
                            queue.Enqueue(Assembly.Load(reference));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type is null)
                    {
                        continue;
                    }
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attribute = method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attribute is not null && method.GetParameters().Length == 0 && !method.ContainsGenericParameters)
                        {
                            init_methods.Add((method, attribute.loadType));
                        }
                    }
                }
            }
            return init_methods;
        }

        private static bool Skip(string name)
        {
            return name.StartsWith("System", StringComparison.Ordinal) || name.StartsWith("Microsoft", StringComparison.Ordinal)
                || name.StartsWith("xunit", StringComparison.OrdinalIgnoreCase) || name == "netstandard" || name == "mscorlib";
        }

        /// <summary>Forgets every object (no messages) and all pending work.</summary>
        internal static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            roots.Clear();
            components.Clear();
            behaviours.Clear();
            to_start.Clear();
            to_destroy.Clear();
            deferred.Clear();
            deferred_set.Clear();
            coroutines.Clear();
            invokes.Clear();
            defer_depth = 0;
            needs_compact = false;
            active_scene = "";
            pending_scene = null;
            AudioSource.playing.Clear();
            PhysicsWorld.Reset();
            UiInput.Reset();
        }
    }
}
