/*
 * Shows one reusable tooltip panel, picking its background sprite by the text's line count and
 * optionally hiding it with a timed coroutine. Simple overloads show localized text over a given
 * object or the mouse and hide it after a fixed delay. A click on a level object builds a task
 * tooltip with colored cost sprites and the worker output, or shows a tooltip component's text.
 * The level object, task and target are kept so that resource changes rebuild the text in place.
 * Hide is ignored while a timed hide is pending.
 */
using System.Collections;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Tooltip;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.NavGraph;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Task = Belmera.Game.TaskManagement.Task;

namespace Level
{
    public class Tooltip : SceneSingleton<Tooltip>
    {
        /// <summary>
        /// Hex colors for TextMeshPro color tags; the format strings below add the leading #.
        /// RED_COLOR marks a cost that is not available, GREEN_COLOR the resources gained.
        /// </summary>
        public const string GREEN_COLOR = "2B8E05";
        public const string RED_COLOR = "C81200";
        public const string NORMAL_COLOR = "45240c";

        private TextMeshProUGUI _text;
        private Image _image;
        /// <summary>
        /// Background sprites indexed by line count minus one: a one-line text uses the first and a
        /// three-line text the third, so the array needs an entry for the longest text shown.
        /// </summary>
        [SerializeField] private Sprite[] _sprites;
        /// <summary>
        /// The pending timed hide, if any; while it is set, Hide returns without doing anything.
        /// </summary>
        private Coroutine _hideCoroutine;

        /// <summary>
        /// Inputs of the last level-object tooltip, kept so OnResourceValueEvent can rebuild it;
        /// Hide clears the first three but leaves _isNoResources as it was.
        /// </summary>
        private LevelObject _levelObject;
        private Task _task;
        private Transform _targetTransform;
        private bool _isNoResources;

        protected override void Init()
        {
            // The panel starts inactive; each Show activates it before starting a coroutine, since
            // Unity does not start coroutines on an inactive object.
            gameObject.SetActive(false);
            _text = GetComponentInChildren<TextMeshProUGUI>();
            _image = GetComponent<Image>();

            EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
            EventManager.Instance.AddEventListener<LevelMouseEvent>(OnLevelMouseEvent);
            EventManager.Instance.AddEventListener<LevelEvent>(OnLevelEvent);
        }

        private void OnLevelEvent(LevelEvent levelEvent)
        {
            // Winning the level hides the tooltip, subject to Hide's guard against a pending timed
            // hide.
            if (levelEvent.EventSubtype == LevelEventType.WON)
            {
                Hide();
            }
        }

        private void OnDestroy()
        {
            if (EventManager.Instance != null)
            {
                EventManager.Instance.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
                EventManager.Instance.RemoveEventListener<LevelMouseEvent>(OnLevelMouseEvent);
                EventManager.Instance.RemoveEventListener<LevelEvent>(OnLevelEvent);
            }
        }

        /// <summary>
        /// Returns the first space-separated token that starts with a digit, parsed as an int. For
        /// example, "Level 12" gives 12, and a name with no such token gives 0. A token like "3a"
        /// passes the digit check but makes int.Parse throw. An empty token, from a double space,
        /// makes word[0] throw.
        /// </summary>
        public int GetSceneNumber(string lvlName)
        {
            var words = lvlName.Split(' ');
            foreach (var word in words)
            {
                if (char.IsDigit(word[0]))
                {
                    return int.Parse(word);
                }
            }

            return 0;
        }

        /// <summary>
        /// Shows the localized key, a space and additive, so an empty additive leaves a trailing
        /// space. The sprite is picked by counting newline-separated lines, so two lines select
        /// _sprites[1]. Stopping the old hide first gives the new text its own full ten seconds.
        /// </summary>
        public void Show(string localizationKey, GameObject obj, string additive = "")
        {
            if (_hideCoroutine != null)
            {
                StopCoroutine(_hideCoroutine);
                _hideCoroutine = null;
            }

            _text.text = LocalizationManager.Instance.GetString(localizationKey) + " " + additive;
            int lineCount = _text.text.Split(new string[] {"\n"}, System.StringSplitOptions.None).Length;
            _image.sprite = _sprites[lineCount - 1];
            _image.SetNativeSize();

            gameObject.transform.position = obj.transform.position + Vector3.up;
            gameObject.SetActive(true);

            _hideCoroutine = StartCoroutine(DelayedHide(10f));
        }

        public void Show(Achievements achievement, GameObject obj)
        {
            if (_hideCoroutine != null)
            {
                StopCoroutine(_hideCoroutine);
                _hideCoroutine = null;
            }

            _text.text = LocalizationManager.Instance.GetString((achievement.ToString()));
            int lineCount = _text.text.Split(new string[] {"\n"}, System.StringSplitOptions.None).Length;
            _image.sprite = _sprites[lineCount - 1];
            _image.SetNativeSize();

            gameObject.transform.position = obj.transform.position + Vector3.up;
            gameObject.SetActive(true);

            _hideCoroutine = StartCoroutine(DelayedHide(10f));
        }

        /// <summary>
        /// Appends the number from GetSceneNumber to the localized description: a level named
        /// "Level 7" makes the text end in " 7", and a name without a numeric word adds " 0".
        /// </summary>
        public void Show(string description, string lvlName, GameObject obj)
        {
            if (_hideCoroutine != null)
            {
                StopCoroutine(_hideCoroutine);
                _hideCoroutine = null;
            }

            _text.text = LocalizationManager.Instance.GetString(description) + " " + GetSceneNumber(lvlName);
            int lineCount = _text.text.Split(new string[] {"\n"}, System.StringSplitOptions.None).Length;
            _image.sprite = _sprites[lineCount - 1];
            _image.SetNativeSize();
            

            gameObject.transform.position = obj.transform.position + Vector3.up;
            gameObject.SetActive(true);

            _hideCoroutine = StartCoroutine(DelayedHide(10f));
        }

        /// <summary>
        /// The short form is placed five units above the mouse's screen position and hidden after
        /// one second.
        /// </summary>
        public void Show(string description)
        {
            if (_hideCoroutine != null)
            {
                StopCoroutine(_hideCoroutine);
                _hideCoroutine = null;
            }

            _text.text = LocalizationManager.Instance.GetString(description);
            int lineCount = _text.text.Split(new string[] {"\n"}, System.StringSplitOptions.None).Length;
            _image.sprite = _sprites[lineCount - 1];
            _image.SetNativeSize();

            gameObject.transform.position = Input.mousePosition + Vector3.up * 5f;
            gameObject.SetActive(true);

            _hideCoroutine = StartCoroutine(DelayedHide(1f));
        }

        /// <summary>
        /// Chooses what a clicked object shows. Only a state with exactly one task shows anything:
        /// an unrestricted task gets the full cost tooltip, and a restricted one gets only its
        /// tooltip component's text, if that text is not empty. With no state, no tasks or several
        /// tasks, an open tooltip stays as it is.
        /// </summary>
        private void Show(LevelObject levelObject)
        {
            if (levelObject.CurrentState == null)
            {
                return;
            }

            //tasks
            if (levelObject.CurrentState.Tasks != null && levelObject.CurrentState.Tasks.Count == 1 &&
                !Belmera.Game.Level.Level.Instance.LevelConfig.RestrictedTasks.Contains(levelObject.CurrentState.Tasks[0]))
            {
                Show(levelObject, levelObject.CurrentState.Tasks[0]);
            }
            //tooltip component
            else if (levelObject.CurrentState.Tasks != null && levelObject.CurrentState.Tasks.Count == 1)
            {
                var component = levelObject.GetComponent<TooltipComponent>();

                string text = "";
                text += component == null ? "" : component.GetCurrentState() == null ? "" : 
                    LocalizationManager.Instance.GetString(
                        component.GetCurrentState().TooltipText);

                if (string.IsNullOrEmpty(text))
                {
                    return;
                }
                
                // Turns the two-character sequence backslash-n from the localized text into real
                // line breaks, which the line count and sprite choice then see.
                text = text.Replace("\\n", "\n");
                Show(levelObject, text);
            }
        }

        private void OnLevelMouseEvent(LevelMouseEvent levelMouseEvent)
        {
            if (!Belmera.Game.Level.Level.Instance.Started)
            {
                return;
            }

            var target = levelMouseEvent.Target as LevelObject;
            if (target == null)
            {
                return;
            }

            // A press shows the clicked object's tooltip and a release leaves it open. Any other
            // mouse event subtype asks Hide to close it.
            if (levelMouseEvent.EventSubtype == LevelMouseEventType.CLICK_DOWN && target != null)
            {
                Show(target);
            }
            else if (!(levelMouseEvent.EventSubtype == LevelMouseEventType.CLICK_UP && target != null))
            {
                Hide();
            }
        }

        private void OnResourceValueEvent(ResourceValueEvent resourceValueEvent)
        {
            // Only a level-object tooltip that is still recorded is rebuilt, so costs and their
            // colors follow the current resource counts.
            if (_levelObject == null)
            {
                return;
            }

            if (!_isNoResources)
            {
                Show(_levelObject, _task, _targetTransform, refreshOnly: true);
                return;
            }

            // The no-resources form keeps the hide timed from its opening, not from this refresh.
            var hideCoroutine = _hideCoroutine;
            // Clearing the field keeps the inner Show from stopping the pending hide. The fresh
            // one-second hide that the inner call starts is then stopped, and the saved one is put
            // back.
            _hideCoroutine = null;
            Show(_levelObject, _task, true, _targetTransform, true);
            StopCoroutine(_hideCoroutine);
            _hideCoroutine = hideCoroutine;
        }

        /// <summary>
        /// Common end of the level-object forms. A positive delay starts a timed hide, while the
        /// default -1 leaves the tooltip open until Hide is called. With refreshOnly set, only the
        /// text and sprite are replaced and the panel is neither activated nor moved.
        /// </summary>
        public void Show(LevelObject levelObject, string text, Transform targetTransform = null, float delay = -1f,
            bool refreshOnly = false)
        {
            if (_hideCoroutine != null)
            {
                StopCoroutine(_hideCoroutine);
                _hideCoroutine = null;
            }

            int lineCount = text.Split(new string[] {"\n"}, System.StringSplitOptions.None).Length;
            _image.sprite = _sprites[lineCount - 1];
            _image.SetNativeSize();

            _text.text = text;

            if (!refreshOnly)
            {
                gameObject.SetActive(true);
                // Parks the panel at the screen projection of a point 1000 units up while it waits
                // to be placed.
                gameObject.transform.position = Camera.main.WorldToScreenPoint(Vector3.up * 1000);
                StartCoroutine(DelayedShow(levelObject, targetTransform));
            }

            if (delay > 0f)
            {
                _hideCoroutine = StartCoroutine(DelayedHide(delay));
            }
        }

        /// <summary>
        /// Waits for the end of the frame before placing the panel, then clamps its local position
        /// inside the parent rect, 100 units in from each side.
        /// </summary>
        private IEnumerator DelayedShow(LevelObject levelObject, Transform targetTransform = null)
        {
            yield return new WaitForEndOfFrame();
            
            if (targetTransform == null)
            {
                gameObject.transform.position =
                    Camera.main.WorldToScreenPoint(levelObject.transform.position + Vector3.up);
            }
            else
            {
                // A RectTransform target's position is used without projection, while other
                // transforms are projected from world space to the screen.
                if (targetTransform is RectTransform)
                {
                    gameObject.transform.position = targetTransform.position + Vector3.up;
                }
                else
                {
                    gameObject.transform.position =
                        Camera.main.WorldToScreenPoint(targetTransform.position + Vector3.up);
                }
            }
            
            var transform = (RectTransform) base.transform;
            transform.ForceUpdateRectTransforms();

            var parentTransform = (RectTransform) base.transform.parent.transform;
            var position = transform.localPosition;
            // With the parent spanning -960..960 by -540..540 and this panel spanning -150..150 by
            // -50..50, x is clamped to -710..710 and y to -390..390.
            Vector3 minPosition = parentTransform.rect.min - transform.rect.min;
            Vector3 maxPosition = parentTransform.rect.max - transform.rect.max;

            position.x = Mathf.Clamp(transform.localPosition.x, minPosition.x + 100f, maxPosition.x - 100f);
            position.y = Mathf.Clamp(transform.localPosition.y, minPosition.y + 100f, maxPosition.y - 100f);

            transform.localPosition = position;
        }

        private IEnumerator DelayedHide(float delay)
        {
            // The wait is realtime, so the delay runs even while Time.timeScale is zero. The field
            // is cleared before Hide because Hide does nothing while it is set.
            yield return new WaitForSecondsRealtime(delay);
            _hideCoroutine = null;
            Hide();
        }

        /// <summary>
        /// Builds the task tooltip. It starts with the localized task description, or else the
        /// tooltip component's text or the task's name. Worker costs, a line break and the other
        /// costs follow. Last comes a + line, in green, listing what the state after the task gives
        /// workers, if anything.
        /// </summary>
        public void Show(LevelObject levelObject, Task task, Transform targetTransform = null, bool refreshOnly = false)
        {
            _levelObject = levelObject;
            _isNoResources = false;
            _task = task;
            _targetTransform = targetTransform;
            var text = "";

            if (string.IsNullOrEmpty(task.TaskDescription))
            {
                var tooltipComponent = levelObject.GetComponent<TooltipComponent>();
                text += tooltipComponent == null || tooltipComponent.GetCurrentState() == null
                    ? task.name ?? ""
                    : LocalizationManager.Instance.GetString(tooltipComponent.GetCurrentState().TooltipText);
            }
            else
            {
                text += LocalizationManager.Instance.GetString(task.TaskDescription);
            }

            text = text.Replace("\\n", "\n");

            // Worker costs above one go on a new line with a colored count, while a count of one
            // or less is a bare sprite after a space. For "Build" with two workers and three of
            // another resource, the result is "Build", then a line with the worker sprite and 2,
            // then a line with the other sprite and 3.
            text = task.GetCurrentCosts(levelObject).Aggregate(text,
                (current, cost) => current +
                                   (cost.Resource is WorkerResource
                                       ? cost.ResourceCount > 1
                                           ? $"\n<sprite=\"{cost.Resource.name}\" index=0><color=#{GetCostColor(cost)}>{cost.ResourceCount}</color>"
                                           : " <sprite=\"" + cost.Resource.name + "\" index=0>"
                                       : ""));

            text += "\n";

            text = task.GetCurrentCosts(levelObject).Aggregate(text, (current, cost) => current + (
                !(cost.Resource is WorkerResource)
                    ? $"<sprite=\"{cost.Resource.name}\" index=0><color=#{GetCostColor(cost)}>{cost.ResourceCount}</color>"
                    : ""));

            // Trim drops the line break added above when there are no non-worker costs.
            text = text.Trim();

            if (task != null)
            {
                var workComponent = levelObject.GetComponent<WorkComponent>();
                if (workComponent != null)
                {
                    // Resources are looked up for the state the object would be in after the task,
                    // so the + line shows the outcome rather than the current state.
                    var endResources = workComponent.GetResourcesForWorker(levelObject.GetStateNameAfterTask(null, task));
                    if (endResources != null && endResources.Count() > 0)
                    {
                        text += "\n+";
                        text = endResources.Aggregate(text, (current, resource) => current + (
                            $"<sprite=\"{resource.Resource.name}\" index=0><color=#{GREEN_COLOR}>{resource.Count}</color>"));
                    }
                }
            }

            text = text.Trim();
            Show(levelObject, text, targetTransform, refreshOnly: refreshOnly);
        }

        /// <summary>
        /// The no-resources form has a heading from the "no_resources" key, followed by shortfalls
        /// only. A worker cost that is short gets a new line with the missing count, and one that
        /// is covered shows just its sprite with no space. Other costs appear only when short:
        /// needing 5 with 2 in stock shows (2 - 5) * -1 = 3. It closes itself after one second.
        /// </summary>
        public void Show(LevelObject levelObject, Task task, bool isNoResources, Transform targetTransform = null,
            bool refreshOnly = false)
        {
            _levelObject = levelObject;
            _isNoResources = isNoResources;
            _task = task;
            _targetTransform = targetTransform;
            var text = "";
            text += LocalizationManager.Instance.GetString("no_resources");
            text = text.Replace("\\n", "\n");

            text = task.GetCurrentCosts(levelObject).Aggregate(text,
                (current, cost) => current + (cost.Resource is WorkerResource
                    ? Belmera.Game.Level.Level.Instance.GetResourceCount(cost.Resource) - cost.ResourceCount < 0
                        ? $"\n<sprite=\"{cost.Resource.name}\" index=0><color=#{GetCostColor(cost)}>{(Belmera.Game.Level.Level.Instance.GetResourceCount(cost.Resource) - cost.ResourceCount) * (-1f)}</color>"
                        : "<sprite=\"" + cost.Resource.name + "\" index=0>"
                    : ""));

            text += "\n";

            text = task.GetCurrentCosts(levelObject).Aggregate(text, (current, cost) => current + (
                !(cost.Resource is WorkerResource) &&
                Belmera.Game.Level.Level.Instance.GetResourceCount(cost.Resource) - cost.ResourceCount < 0
                    ? $"<sprite=\"{cost.Resource.name}\" index=0><color=#{GetCostColor(cost)}>{(Belmera.Game.Level.Level.Instance.GetResourceCount(cost.Resource) - cost.ResourceCount) * (-1f)}</color>"
                    : ""));
            text = text.Trim();

            Show(levelObject, text, targetTransform, 1f, refreshOnly);
        }

        /// <summary>
        /// Does nothing while a timed hide is pending, so mouse and win events cannot cut a timed
        /// tooltip short. Otherwise it forgets the stored object, task and target and deactivates
        /// the panel.
        /// </summary>
        public void Hide()
        {
            if (_hideCoroutine != null)
            {
                return;
            }

            _levelObject = null;
            _task = null;
            _targetTransform = null;

            gameObject.SetActive(false);
        }

        private string GetCostColor(TaskCost taskCost)
        {
            if (!taskCost.IsAvailable())
            {
                return RED_COLOR;
            }

            return NORMAL_COLOR;
        }

        /// <summary>
        /// Deactivates immediately, even with a timed hide pending, and leaves the stored object,
        /// task and target in place.
        /// </summary>
        public void ForceHide()
        {
            gameObject.SetActive(false);
        }
    }
}
