// Stand-in for the Unity engine: SceneManager, loading scenes that the host registered as build actions.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> s_builds = new Dictionary<string, Action>();
        internal static Scene s_activeScene;
        private static int s_nextHandle;
        private static string s_pendingLoad;
        private static readonly List<(string name, AsyncOperation operation)> s_asyncLoads = new List<(string, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene()
        {
            return s_activeScene;
        }

        /// <summary>The switch happens at the start of the next frame, as in the player.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!s_builds.ContainsKey(sceneName ?? ""))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_pendingLoad = sceneName;
        }

        /// <summary>Progress rises by 0.3 a frame up to 0.9; the frame after, the scene switches and the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!s_builds.ContainsKey(sceneName ?? ""))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            s_asyncLoads.Add((sceneName, operation));
            return operation;
        }

        internal static void ProcessPendingLoads()
        {
            if (s_pendingLoad != null)
            {
                string name = s_pendingLoad;
                s_pendingLoad = null;
                Load(name, true);
            }
            foreach ((string name, AsyncOperation operation) in s_asyncLoads.ToArray())
            {
                if (operation.m_Progress < 0.9f - 0.0001f)
                {
                    operation.m_Progress = Math.Min(0.9f, operation.m_Progress + 0.3f);
                }
                else if (operation.allowSceneActivation)
                {
                    s_asyncLoads.Remove((name, operation));
                    Load(name, false);
                    operation.m_Progress = 1f;
                    operation.m_IsDone = true;
                    RaiseSceneLoaded();
                }
            }
        }

        /// <summary>Unloads the current scene's objects, runs the build action, then Awake/OnEnable of the new objects.</summary>
        internal static void Load(string sceneName, bool raiseEvent)
        {
            if (!s_builds.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Scene previous = s_activeScene;
            Engine.DestroySceneObjects();
            sceneUnloaded?.Invoke(previous);
            s_activeScene = new Scene(sceneName, ++s_nextHandle);
            Engine.BeginDefer();
            try
            {
                build?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Engine.EndDefer();
            }
            if (raiseEvent)
            {
                RaiseSceneLoaded();
            }
        }

        internal static void RaiseSceneLoaded()
        {
            UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers == null)
            {
                return;
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(s_activeScene, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ResetState()
        {
            s_builds.Clear();
            s_activeScene = default;
            s_pendingLoad = null;
            s_asyncLoads.Clear();
        }
    }
}
