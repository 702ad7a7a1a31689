/*
 * Switches a badge image between an active and an inactive sprite for one level object, checking
 * again whenever the nav graph or a resource value changes while the badge is enabled. The badge
 * is active only when the object's current state has a task, its first task is available, and the
 * work component returns a waypoint from the affected edges of the point tagged "Main Base".
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Level
{
    public class UpgradeIndicator : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private Sprite _activeSprite;
        [SerializeField] private Sprite _inactiveSprite;

        private LevelObject _levelObject;
        private WorkComponent _workComponent;

        private void OnEnable()
        {
            EventManager.Instance.AddEventListener<NavGraphEvent>(OnNavGraphEvent);
            EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceEvent);
        }
    
        private void OnDisable()
        {
            EventManager.Instance?.RemoveEventListener<NavGraphEvent>(OnNavGraphEvent);
            EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceEvent);
        }

        private void OnResourceEvent(ResourceValueEvent obj)
        {
            UpdateImage();
        }

        private void OnNavGraphEvent(NavGraphEvent obj)
        {
            UpdateImage();
        }

        /// <summary>
        /// Must run before any subscribed event arrives, since UpdateImage reads the object and
        /// work component stored here.
        /// </summary>
        public void SetLevelObject(LevelObject levelObject)
        {
            _levelObject = levelObject;
            _workComponent = _levelObject.GetComponent<WorkComponent>();
            UpdateImage();
        }

        private void UpdateImage()
        {
            var state = _levelObject.CurrentState;
            // This is looked up by tag on every update, so an object with that tag and a
            // NavGraphPoint must exist.
            var basePoint = GameObject.FindGameObjectWithTag("Main Base").GetComponent<NavGraphPoint>();
            _image.sprite = state != null && state.Tasks.Count > 0 && state.Tasks[0].IsTaskAvailable(_levelObject) &&
                            _workComponent.GetNearestFreeWaypointWithDistance(basePoint.AffectedEdges, false).Item1 != null
                ? _activeSprite
                : _inactiveSprite;
        }
    }
}
