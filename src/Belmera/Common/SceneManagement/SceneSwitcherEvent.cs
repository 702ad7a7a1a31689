/*
 * An event about a scene load, targeting the scene's name, with Start, Finish and Progress
 * subtypes; Progress stays 0 unless the constructor is given a value.
 */
using Belmera.Common.Events;

namespace Belmera.Common.SceneManagement
{
    public enum SceneSwitcherEventType
    {
        Start,
        Finish,
        Progress
    }

    public class SceneSwitcherEvent : BaseEvent<SceneSwitcherEventType, string>
    {
        public SceneSwitcherEvent(SceneSwitcherEventType subtype, string sceneName, float progress = 0f)
        {
            EventSubtype = subtype;
            Target = sceneName;
            Progress = progress;
        }

        /// <summary>
        /// How far the load has got, from 0 to 1.
        /// </summary>
        public float Progress { get; }
    }
}
