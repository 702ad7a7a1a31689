using System.Collections;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Belmera.Common.SceneManagement
{
    /// <summary>
    /// Loads scenes in the background and reports Start, Progress and Finish through the event
    /// manager. It lives across loads, or its own load would end with it.
    /// </summary>
    public class SceneSwitcher : ApplicationSingleton<SceneSwitcher>
    {
        /// <summary>
        /// The scene SwitchScene() goes to: the map.
        /// </summary>
        [SerializeField] private string _defaultScene;

        public void SwitchScene()
        {
            SwitchScene(_defaultScene);
        }

        public void SwitchScene(string sceneName)
        {
            StartCoroutine(Load(sceneName));
        }

        private IEnumerator Load(string sceneName)
        {
            var eventManager = EventManager.Instance;
            eventManager.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.Start, sceneName));
            var operation = SceneManager.LoadSceneAsync(sceneName);
            while (!operation.isDone)
            {
                eventManager.DispatchEvent(
                    new SceneSwitcherEvent(SceneSwitcherEventType.Progress, sceneName, operation.progress));
                yield return null;
            }

            eventManager.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.Progress, sceneName, 1f));
            eventManager.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.Finish, sceneName));
        }
    }
}
