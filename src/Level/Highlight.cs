/*
 * Tracks whether the current state of its LevelObject offers any task outside the level's
 * restricted list. It checks once in Start and again on each event for that object. StartHighlight
 * or StopHighlight runs only when the answer changes; the base hooks do nothing, and subclasses
 * draw using Renderers and HighlightMaterial.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using UnityEngine;

namespace Level
{
    /// <summary>
    /// Highlights a level object while its current state offers a task the level does not
    /// restrict.
    /// </summary>
    public class Highlight : MonoBehaviour
    {
        [SerializeField] private Material _highlightMaterial;
        private LevelObject _levelObject;
        private bool _highlighted;

        protected IEnumerable<Renderer> Renderers => GetComponentsInChildren<Renderer>();

        protected Material HighlightMaterial => _highlightMaterial;

        protected virtual void Awake()
        {
            // Cached once; UpdateHighlight assumes a LevelObject is on the same object.
            _levelObject = GetComponent<LevelObject>();
            EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        private void Start()
        {
            // Done in Start rather than Awake, so the first check runs after every object's Awake
            // has finished.
            UpdateHighlight();
        }

        private void OnDestroy()
        {
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        private void OnLevelObjectEvent(LevelObjectEvent levelObjectEvent)
        {
            if (levelObjectEvent.Target == _levelObject)
            {
                UpdateHighlight();
            }
        }

        private void UpdateHighlight()
        {
            var state = _levelObject.CurrentState;
            // Except is a set difference: tasks {Dig, Build} minus restricted {Dig} leaves
            // {Build}, so the object is highlighted; if every task is restricted, nothing is left.
            var highlighted = state != null && state.Tasks
                .Except(Belmera.Game.Level.Level.Instance.LevelConfig.RestrictedTasks).Any();
            // _highlighted starts false, so an object that offers no task at start never calls
            // StopHighlight.
            if (highlighted == _highlighted)
            {
                return;
            }

            _highlighted = highlighted;
            if (highlighted)
            {
                StartHighlight();
            }
            else
            {
                StopHighlight();
            }
        }

        protected virtual void StartHighlight()
        {
        }

        protected virtual void StopHighlight()
        {
        }
    }
}
