// Stand-in for the Unity engine: the object registry, the script lifecycle and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> GameObjects = new List<GameObject>();
        internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        private static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        private static readonly List<Component> s_deferred = new List<Component>();
        private static readonly List<(Object target, double due)> s_destroyQueue = new List<(Object, double)>();
        private static int s_deferDepth;

        internal static bool Playing;
        internal static bool Editor = true;
        internal static bool HasQuit;
        internal static bool InEndOfFrame;
        /// <summary>
        /// Every frame advances the clock by this fixed amount; Unity measures the real time
        /// between frames.
        /// </summary>
        internal static float FrameTime = 0.02f;

        internal static void RegisterGameObject(GameObject go)
        {
            GameObjects.Add(go);
        }

        internal static void RegisterScriptableObject(ScriptableObject so)
        {
            ScriptableObjects.Add(so);
        }

        // ---- lifecycle ----

        internal static void OnComponentAdded(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                Behaviours.Add(mb);
            }
            if (s_deferDepth > 0)
            {
                component._pendingAwake = true;
                s_deferred.Add(component);
                return;
            }
            if (component is MonoBehaviour script && component.gameObject.activeInHierarchy)
            {
                AwakeAndEnable(script);
            }
        }

        /// <summary>
        /// While deferred (a scene build or an Instantiate), new scripts wait; when the outermost
        /// scope ends they get Awake and OnEnable in creation order, as when a scene file loads.
        /// </summary>
        internal static void BeginDefer()
        {
            s_deferDepth++;
        }

        internal static void EndDefer()
        {
            if (--s_deferDepth > 0)
            {
                return;
            }
            s_deferDepth = 0;
            List<Component> pending = new List<Component>(s_deferred);
            s_deferred.Clear();
            foreach (Component c in pending)
            {
                c._pendingAwake = false;
            }
            foreach (Component c in pending)
            {
                if (c is MonoBehaviour mb && mb.IsAlive && mb.gameObject.activeInHierarchy)
                {
                    AwakeAndEnable(mb);
                }
            }
        }

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.IsAlive || mb._pendingAwake)
            {
                return;
            }
            if (!mb._awoken)
            {
                mb._awoken = true;
                s_startQueue.Add(mb);
                Messages.Send(mb, "Awake");
            }
            if (mb.IsAlive && mb.enabled && !mb._enableDelivered && mb.gameObject.activeInHierarchy)
            {
                mb._enableDelivered = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (mb._enableDelivered)
            {
                mb._enableDelivered = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        internal static void OnHierarchyActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive)
            {
                Activate(go);
            }
            else if (wasActive && !isActive)
            {
                Deactivate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour mb)
                {
                    AwakeAndEnable(mb);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (go.activeInHierarchy && child.gameObject._activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    CoroutineScheduler.StopAll(mb);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child.gameObject._activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour mb) || mb._pendingAwake || !mb.IsAlive || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                AwakeAndEnable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (ReferenceEquals(target, null) || target._destroyed)
            {
                return;
            }
            if (target is Transform)
            {
                Debug.LogError("Destroy: a transform goes only with its GameObject.");
                return;
            }
            s_destroyQueue.Add((target, delay > 0f ? Time.s_time + delay : double.NegativeInfinity));
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                List<Object> due = new List<Object>();
                s_destroyQueue.RemoveAll(entry =>
                {
                    if (entry.due <= Time.s_time + 0.000001)
                    {
                        due.Add(entry.target);
                        return true;
                    }
                    return false;
                });
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object target in due)
                {
                    DestroyNow(target);
                }
            }
        }

        internal static void DestroyNow(Object target)
        {
            if (ReferenceEquals(target, null) || target._destroyed)
            {
                return;
            }
            switch (target)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform _:
                    break;
                case Component component:
                    DestroyComponent(component);
                    break;
                case ScriptableObject so:
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                    so._destroyed = true;
                    ScriptableObjects.Remove(so);
                    break;
                default:
                    target._destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Disable(mb);
                        CoroutineScheduler.StopAll(mb);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb._awoken && mb.IsAlive)
                    {
                        CoroutineScheduler.StopAll(mb);
                        Messages.Send(mb, "OnDestroy");
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
                go._destroyed = true;
            }
            root.transform.SetParentRaw(null);
            GameObjects.RemoveAll(go => go._destroyed);
            Behaviours.RemoveAll(mb => mb._destroyed);
        }

        private static void CollectTree(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform._children)
            {
                CollectTree(child.gameObject, into);
            }
        }

        private static void DestroyComponent(Component component)
        {
            if (component is MonoBehaviour mb)
            {
                Disable(mb);
                CoroutineScheduler.StopAll(mb);
                if (mb._awoken)
                {
                    Messages.Send(mb, "OnDestroy");
                }
                Behaviours.Remove(mb);
            }
            component._destroyed = true;
            component.gameObject._components.Remove(component);
        }

        // ---- queries ----

        internal static IEnumerable<T> FindObjects<T>(bool includeInactive) where T : Object
        {
            Type type = typeof(T);
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (GameObject go in GameObjects.ToArray())
                {
                    if (!go.IsAlive || (!includeInactive && !go.activeInHierarchy))
                    {
                        continue;
                    }
                    if (go is T goFound)
                    {
                        yield return goFound;
                    }
                    foreach (Component c in go._components.ToArray())
                    {
                        if (c is T found && c.IsAlive)
                        {
                            yield return found;
                        }
                    }
                }
            }
            foreach (ScriptableObject so in ScriptableObjects.ToArray())
            {
                if (so is T found && so.IsAlive)
                {
                    yield return found;
                }
            }
        }

        // ---- the frame ----

        internal static void RunFrame()
        {
            if (HasQuit)
            {
                return;
            }
            Time.s_frameCount++;
            Time.s_unscaledDeltaTime = FrameTime;
            Time.s_unscaledTime += FrameTime;
            Time.s_deltaTime = FrameTime * Time.s_timeScale;
            Time.s_time += Time.s_deltaTime;

            SceneManager.ProcessPendingLoads();
            Input.BeginFrame();
            RunStarts();
            // Fixed steps repeat until fixed time catches up, with no limit; Unity caps this
            // catch-up through Time.maximumDeltaTime.
            while (Time.s_fixedTime + Time.s_fixedDeltaTime <= Time.s_time + 0.000001)
            {
                Time.s_fixedTime += Time.s_fixedDeltaTime;
                Time.s_inFixedStep = true;
                try
                {
                    SendToRunning("FixedUpdate");
                    TriggerWorld.Step();
                    CoroutineScheduler.Resume(CoroutineScheduler.Wait.FixedUpdate);
                }
                finally
                {
                    Time.s_inFixedStep = false;
                }
            }
            RunStarts();
            SendToRunning("Update");
            CoroutineScheduler.Resume(CoroutineScheduler.Wait.NextFrame);
            SendToRunning("LateUpdate");
            GUILayout.BeginPass();
            // This stub sends OnGUI once per frame; Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            SendToRunning("OnGUI");
            GUILayout.EndPass();
            InEndOfFrame = true;
            try
            {
                CoroutineScheduler.Resume(CoroutineScheduler.Wait.EndOfFrame);
            }
            finally
            {
                InEndOfFrame = false;
            }
            ProcessDestroys();
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_startQueue.ToArray())
            {
                if (!mb.IsAlive)
                {
                    s_startQueue.Remove(mb);
                    continue;
                }
                if (!mb._enableDelivered)
                {
                    continue;
                }
                s_startQueue.Remove(mb);
                mb._started = true;
                if (Messages.Send(mb, "Start") is IEnumerator routine && mb.IsAlive && mb.gameObject.activeInHierarchy)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }

        private static void SendToRunning(string message)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb._started && mb._enableDelivered && mb.IsAlive && Messages.Find(mb.GetType(), message, 0) != null)
                {
                    Messages.Send(mb, message);
                }
            }
        }

        /// <summary>Sends a message with arguments to every script that is active and enabled.</summary>
        internal static void SendToActive(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb._enableDelivered && mb.IsAlive)
                {
                    Messages.Send(mb, message, args);
                }
            }
        }

        /// <summary>Destroys every object at once, then clears the engine's lists.</summary>
        internal static void DestroyEverything()
        {
            for (int pass = 0; pass < 5 && (GameObjects.Count > 0 || ScriptableObjects.Count > 0); pass++)
            {
                foreach (GameObject go in GameObjects.ToArray())
                {
                    if (go.IsAlive && go.transform._parent == null)
                    {
                        DestroyNow(go);
                    }
                }
                foreach (ScriptableObject so in ScriptableObjects.ToArray())
                {
                    DestroyNow(so);
                }
                GameObjects.RemoveAll(go => go._destroyed);
            }
            foreach (GameObject go in GameObjects)
            {
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
                go._destroyed = true;
            }
            GameObjects.Clear();
            ScriptableObjects.Clear();
            Behaviours.Clear();
            s_startQueue.Clear();
            s_deferred.Clear();
            s_deferDepth = 0;
            s_destroyQueue.Clear();
            CoroutineScheduler.Clear();
        }

        /// <summary>Scene unload: every root object not marked DontDestroyOnLoad goes at once.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (go.IsAlive && go.transform._parent == null && !go._dontDestroyOnLoad)
                {
                    DestroyNow(go);
                }
            }
        }
    }
}
