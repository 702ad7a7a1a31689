/*
 * Keeps one UI icon for each registered quest object under this transform, placed at the object's
 * world position plus its offset as projected by the main camera. It subscribes to each object's
 * state callback to show or hide the icon, and moves the icon only when it is shown, not every
 * frame. Awake creates the map and must run before any AddToList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Level
{
    public class QuestMarkDrawer : MonoBehaviour
    {
        [SerializeField] private GameObject questIcon;

        private Dictionary<QuestObjectComponent, GameObject> existingMarks;

        /// <summary>
        /// Each quest object may be added only once; Dictionary.Add throws on a repeated key.
        /// </summary>
        public void AddToList(QuestObjectComponent questObject)
        {
            var icon = Instantiate(questIcon);
            icon.transform.SetParent(transform, false);
            icon.transform.position = Camera.main.WorldToScreenPoint(questObject.transform.position + questObject.Offset);
            
            existingMarks.Add(questObject, icon);
            questObject.ChangeStateHandler += OnQuestObjectChangeState;
        }

        public void Remove(QuestObjectComponent questObject)
        {
            if (existingMarks.ContainsKey(questObject))
            {
                Destroy(existingMarks[questObject]);
                existingMarks.Remove(questObject);
            }
            // Unsubscribes even if the object was never added; removing a handler that isn't
            // attached is harmless.
            questObject.ChangeStateHandler -= OnQuestObjectChangeState;
        }

        private void OnQuestObjectChangeState(QuestObjectComponent questObject, bool isActive)
        {
            existingMarks[questObject].SetActive(isActive);
            if (isActive)
            {
                existingMarks[questObject].transform.position = Camera.main.WorldToScreenPoint(questObject.transform.position + questObject.Offset);
            }
        }

        private void Awake()
        {
            existingMarks = new Dictionary<QuestObjectComponent, GameObject>();
        }

        private void OnDestroy()
        {
            // Detaches from every remaining object so their later state changes no longer call
            // into this drawer.
            foreach (var mark in existingMarks)
            {
                mark.Key.ChangeStateHandler -= OnQuestObjectChangeState;
            }
        }
    }
}
