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
                Debug.LogError("Scene '" + sceneName + "' is not registered.");
                return;
            }
            s_pendingLoad = sceneName;
        }

        /// <summary>Progress rises by 0.3 a frame up to 0.9; the frame after, the scene switches and the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!s_builds.ContainsKey(sceneName ?? ""))
            {
                Debug.LogError("Scene '" + sceneName + "' is not registered.");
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
                Load(name);
            }
            foreach ((string name, AsyncOperation operation) in s_asyncLoads.ToArray())
            {
                if (operation._progress < 0.9f - 0.0001f)
                {
                    // Progress advances by a fixed 0.3 per frame whatever the scene, unlike Unity,
                    // where it follows the real loading work.
                    operation._progress = Math.Min(0.9f, operation._progress + 0.3f);
                }
                else
                {
                    s_asyncLoads.Remove((name, operation));
                    Load(name);
                    operation._progress = 1f;
                    operation._isDone = true;
                }
            }
        }

        /// <summary>Unloads the current scene's objects, runs the build action, then Awake/OnEnable of the new objects.</summary>
        internal static void Load(string sceneName)
        {
            if (!s_builds.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' is not registered.");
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
