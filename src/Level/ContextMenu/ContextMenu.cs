using System;
using System.Collections.Generic;
using Belmera.Game.LevelObject;
using Belmera.Game.TaskManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Level.ContextMenu
{
    /// <summary>
    /// The menu of tasks a level object with several tasks offers: one button per task, shown at
    /// the object; a button gives its task.
    /// </summary>
    public class ContextMenu : MonoBehaviour
    {
        [SerializeField] private GameObject _menu;
        [SerializeField] private List<Button> _buttons = new List<Button>();
        private LevelObject _levelObject;
        private List<Task> _tasks;

        /// <summary>
        /// Raised with the number of buttons shown.
        /// </summary>
        public static event Action<int> OnMenuShow;

        private void Awake()
        {
            for (var i = 0; i < _buttons.Count; i++)
            {
                var index = i;
                _buttons[i].onClick.AddListener(() => OnButtonClick(index));
            }
        }

        public void Show(LevelObject levelObject, List<Task> tasks)
        {
            _levelObject = levelObject;
            _tasks = tasks;
            for (var i = 0; i < _buttons.Count; i++)
            {
                _buttons[i].gameObject.SetActive(i < tasks.Count);
            }

            _menu.transform.position = Camera.main.WorldToScreenPoint(levelObject.transform.position);
            _menu.SetActive(true);
            OnMenuShow?.Invoke(tasks.Count);
        }

        private void OnButtonClick(int index)
        {
            _menu.SetActive(false);
            TaskManager.Instance.AddTask(_levelObject, _tasks[index]);
        }
    }
}
