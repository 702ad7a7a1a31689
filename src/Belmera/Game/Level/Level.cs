using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// The running level: its config, its clock, its resources and its conditions. Persistent
    /// resources live in the active profile. All win conditions met gives WON; each bonus trigger
    /// that is met raises one LevelConditionEvent.
    /// </summary>
    public abstract class Level : SceneSingleton<Level>
    {
        [SerializeField] private LevelConfig _levelConfig;

        private readonly Dictionary<Resource, float> _resources = new Dictionary<Resource, float>();
        private readonly HashSet<LevelCondition> _metBonusTriggers = new HashSet<LevelCondition>();
        private bool _started;
        private bool _paused;
        private bool _won;

        public LevelConfig LevelConfig => _levelConfig;

        /// <summary>
        /// Becoming true raises LevelEvent LevelStart, then each level object's LevelObjectEvent.
        /// </summary>
        public bool Started
        {
            get { return _started; }
            protected set
            {
                var start = value && !_started;
                _started = value;
                if (start)
                {
                    EventManager.Instance.DispatchEvent(new LevelEvent(LevelEventType.LevelStart, this));
                    // Each level object announces the state it starts in, as a change of state does.
                    foreach (var levelObject in FindObjectsOfType<LevelObject.LevelObject>())
                    {
                        EventManager.Instance.DispatchEvent(
                            new LevelObjectEvent(LevelObjectEventType.LevelObjectCurrentStateChanged, levelObject));
                    }
                }
            }
        }

        /// <summary>
        /// Pausing stops the game through the time scale.
        /// </summary>
        public bool Paused
        {
            get { return _paused; }
            set
            {
                _paused = value;
                Time.timeScale = value ? 0f : 1f;
            }
        }

        /// <summary>
        /// Seconds the level has run since its start, while not paused and until it is won.
        /// </summary>
        public float CurrentLevelTime { get; private set; }

        public float GetResourceCount(Resource resource)
        {
            if (resource.Persistent)
            {
                return ProfileManager.Instance.GetActiveProfile<PlayerProfile>().GetPersistentResourceCount(resource.name);
            }

            return _resources.TryGetValue(resource, out var count) ? count : 0f;
        }

        public void ModifyResourceCount(ResourceValue delta)
        {
            var count = GetResourceCount(delta.Resource) + delta.Count;
            if (delta.Resource.Persistent)
            {
                ProfileManager.Instance.GetActiveProfile<PlayerProfile>().SavePersistentResourceCount(delta.Resource.name, count);
            }
            else
            {
                _resources[delta.Resource] = count;
            }

            EventManager.Instance.DispatchEvent(new ResourceValueEvent(ResourceValueEventType.Changed, delta));
            CheckConditions();
        }

        private void CheckConditions()
        {
            foreach (var trigger in _levelConfig.BonusTriggers.Where(trigger => trigger.IsComplete).ToList())
            {
                if (_metBonusTriggers.Add(trigger))
                {
                    EventManager.Instance.DispatchEvent(new LevelConditionEvent(LevelConditionEventType.Completed, trigger));
                }
            }

            if (!_won && _levelConfig.WinConditions.All(condition => condition.IsComplete))
            {
                _won = true;
                EventManager.Instance.DispatchEvent(new LevelEvent(LevelEventType.WON, this));
            }
        }

        protected virtual void Update()
        {
            if (_started && !_paused && !_won)
            {
                CurrentLevelTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// Puts the time scale back, so a level left paused does not freeze the next scene.
        /// </summary>
        protected virtual void OnDestroy()
        {
            Time.timeScale = 1f;
        }
    }
}
