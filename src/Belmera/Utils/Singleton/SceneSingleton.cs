using UnityEngine;
using UnityEngine.SceneManagement;

namespace Belmera.Utils.Singleton
{
    /// <summary>
    /// One instance per scene. Awake registers it and calls Init; a second instance removes itself.
    /// Instance falls back to an object found in the scene (inactive ones included), then, for a
    /// concrete type, to a new GameObject. Once the registered instance is destroyed, Instance reads
    /// null until the scene is unloaded, so teardown code can use ?. safely.
    /// </summary>
    public abstract class SceneSingleton<T> : MonoBehaviour where T : SceneSingleton<T>
    {
        private static T _instance;

        static SceneSingleton()
        {
            SceneManager.sceneUnloaded += scene =>
            {
                if (_instance == null)
                {
                    _instance = null;
                }
            };
        }

        public static T Instance
        {
            get
            {
                if (!ReferenceEquals(_instance, null))
                {
                    return _instance == null ? null : _instance;
                }

                _instance = FindObjectOfType<T>(true);
                if (_instance == null && !typeof(T).IsAbstract)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }

                return _instance;
            }
        }

        protected virtual bool KeepsDuplicates => false;

        protected virtual void Awake()
        {
            if (_instance != null && _instance != this)
            {
                if (!KeepsDuplicates)
                {
                    Destroy(this);
                }

                return;
            }

            _instance = (T) this;
            OnRegistered();
            Init();
        }

        protected virtual void OnRegistered()
        {
        }

        protected virtual void Init()
        {
        }
    }
}
