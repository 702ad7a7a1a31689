/*
 * Places an upgrade badge over each level object whose new state offers one of the configured
 * tasks not restricted by the level config, and removes the badge when a state change no longer
 * does. Badges are taken from and returned to the prefab cache, and the dictionary holds one per
 * object. Each badge is given its object, parented under this transform and positioned once when
 * created; nothing here moves it afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using Task = Belmera.Game.TaskManagement.Task;

namespace Level
{
    public class UpgradeIndicatorDrawer : MonoBehaviour
    {
        [SerializeField] private GameObject _icon;
        private CachablePrefab _iconCachable;
        [SerializeField] private Task[] _tasks;

        private Dictionary<LevelObject, GameObject> _existingIndicators;

        void Start()
        {
            _iconCachable = _icon.GetComponent<CachablePrefab>();
            _existingIndicators = new Dictionary<LevelObject, GameObject>();
            EventManager.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        private void OnDestroy()
        {
            EventManager.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        private void OnLevelObjectEvent(LevelObjectEvent levelObjectEvent)
        {
            if (levelObjectEvent.EventSubtype == LevelObjectEventType.STATE_CHANGED)
            {
                // Intersect keeps the new state's tasks that are also in _tasks, and one of those
                // outside RestrictedTasks is enough to show the badge.
                if (levelObjectEvent.Target.CurrentState.Tasks.Intersect(_tasks)
                    .Any(t => !Belmera.Game.Level.Level.Instance.LevelConfig.RestrictedTasks.Contains(t)))
                {
                    StartCoroutine(ShowIndicator(levelObjectEvent.Target));
                }
                else
                {
                    HideIndicator(levelObjectEvent.Target);
                }
            }
        }

        private IEnumerator ShowIndicator(LevelObject levelObject)
        {
            // An object that already has a badge keeps it, and the wait defers creation to the end
            // of the frame.
            if (_existingIndicators.ContainsKey(levelObject))
            {
                yield break;
            }

            yield return new WaitForEndOfFrame();

            // Checked again after the wait, so of two events in the same frame only the first adds
            // a badge.
            if (_existingIndicators.ContainsKey(levelObject))
            {
                yield break;
            }

            var upgradeIndicator =
                PrefabsCache.Instance.GetCachedInstanceForPrefab(_iconCachable);
            upgradeIndicator.GetComponent<UpgradeIndicator>()
                .SetLevelObject(levelObject);
            // Passing false keeps the cached instance's local values instead of preserving its
            // world position.
            upgradeIndicator.transform.SetParent(transform, false);

            UIElementPosition uiElementPosition = null;
            var levelObjectTransform = levelObject.transform;
            var uiElementsPositionsComponent = levelObject.GetComponent<UIElementsPositionsComponent>();

            if (uiElementsPositionsComponent != null)
            {
                // The prefab itself is the key for looking up this object's badge placement.
                uiElementPosition = uiElementsPositionsComponent.GetUIElementPositionFor(_icon);
            }

            if (uiElementPosition == null)
            {
                // Without a stored placement, the badge goes one unit up and one unit right of the
                // object's pivot, at scale one.
                upgradeIndicator.transform.position = Camera.main.WorldToScreenPoint(levelObjectTransform.position +
                                                                                     Vector3.up +
                                                                                     Vector3.right);
                upgradeIndicator.transform.localScale = Vector3.one;
            }
            else
            {
                // The stored offset is rotated with the object, scaled by its x scale and added to
                // its position, so an offset of (0, 2, 0) on an unrotated object of scale 1.5
                // lands three units above it.
                upgradeIndicator.transform.position =
                    Camera.main.WorldToScreenPoint(
                        levelObjectTransform.rotation * uiElementPosition.ElementPosition
                        * levelObjectTransform.localScale.x
                        + levelObjectTransform.position);
                upgradeIndicator.transform.localScale = uiElementPosition.ElementScale;
            }

            _existingIndicators.Add(levelObject, upgradeIndicator);
        }

        private void HideIndicator(LevelObject levelObject)
        {
            if (!_existingIndicators.ContainsKey(levelObject))
            {
                return;
            }

            // The badge goes back to the cache before its entry is removed, and the cache call is
            // skipped if no cache instance is left.
            PrefabsCache.Instance?.FreeCachedInstance(_existingIndicators[levelObject]
                .GetComponent<CachablePrefab>());
            _existingIndicators.Remove(levelObject);
        }
    }
}
