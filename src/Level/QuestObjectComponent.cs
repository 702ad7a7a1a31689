/*
 * Marks a level object as a quest target and keeps its active flag in step with the object's
 * state. Half a second of real time after start, which ignores time scale, and only if still
 * enabled, it caches its LevelObject, registers with the scene's QuestMarkDrawer and listens for
 * level object events. When its own object reports a state change, it becomes inactive if the new
 * state name is in the hide list. Subscribers to ChangeStateHandler are called only when the flag
 * actually changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Level
{
    public class QuestObjectComponent : MonoBehaviour
    {
        [SerializeField] private List<string> hideInStates;
        [SerializeField] private Vector3 offset;
        
        private LevelObject levelObject;
        private bool isActive = true;
        
        public List<string> HideInStates => hideInStates;
        public LevelObject LevelObject => levelObject;

        public System.Action<QuestObjectComponent, bool> ChangeStateHandler;
        
        private IEnumerator Start()
        {
            yield return new WaitForSecondsRealtime(0.5f);

            if (!enabled)
            {
                yield break;
            }
            
            levelObject = GetComponent<LevelObject>();

            FindObjectOfType<QuestMarkDrawer>().AddToList(this);

            SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        public Vector3 Offset => offset;

        public bool IsActive
        {
            get => isActive;
            set
            {
                // The handler runs before the field is updated, so it must use the value argument
                // rather than reading IsActive.
                if (isActive != value)
                {
                    ChangeStateHandler?.Invoke(this, value);
                }
                isActive = value;
            }
        }

        private void OnLevelObjectEvent(LevelObjectEvent obj)
        {
            // Events are broadcast for all level objects, so only those whose target has this
            // object's instance id pass.
            if (obj.Target.GetInstanceID() != levelObject.GetInstanceID())
            {
                return;
            }

            if (obj.EventSubtype != LevelObjectEventType.StateChanged)
            {
                return;
            }

            IsActive = !HideInStates.Contains(levelObject.CurrentStateName);
        }

        private void OnDestroy()
        {
            // If registration never happened, Remove finds no key and deletes nothing.
            FindObjectOfType<QuestMarkDrawer>()?.Remove(this);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        private void OnDrawGizmos()
        {
            // Editor-only sphere of radius 0.2 showing where the quest mark is anchored.
            Gizmos.DrawSphere(transform.position + Offset, 0.2f);
        }
    }
}
