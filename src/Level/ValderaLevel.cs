/*
 * Level subclass that sets camera zoom from the screen's aspect ratio, unpauses, and controls when
 * the level starts and what happens at its end. The start and end come from trigger handlers built
 * from the config, and an activated handler is matched by reference in the TriggerHandlerEvent
 * listener. Without a start trigger the level starts after one second. When the end trigger fires,
 * stars are computed, the scene's profile result is marked complete while keeping its best star
 * count, and LevelCompletedHandler receives this run's stars.
 */
using System.Collections;
using Belmera.Common;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using Profile;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Level
{
    public class ValderaLevel : Belmera.Game.Level.Level
    {
        public static System.Action<int> LevelCompletedHandler;

        private ITriggerHandler _startTrigger;
        private ITriggerHandler _endTrigger;
        private bool _canStart = false;
        public bool CanStart => _canStart;

        protected override void Init()
        {
            base.Init();
            // Wider than 1.5, e.g. 16:9 at 1.78, uses size 5.4; narrower, e.g. 4:3 at 1.33, uses
            // 6.4; exactly 1.5 leaves the camera's size unchanged.
            float targetaspect = (float) Screen.width / Screen.height;

            if (targetaspect > 1.5f)
            {
                Camera.main.orthographicSize = 5.4f;
            }
            else if (targetaspect < 1.5f)
            {
                Camera.main.orthographicSize = 6.4f;
            }

            if (Application.isEditor)
            {
                Cheats.Enabled = true;
            }
            
            Paused = false;
            
            AdvancedHighlight.ConcurrentGlows = 0;

            // Registered before either handler is started, so activations from then on reach the
            // listener.
            SceneSingleton<EventManager>.Instance.AddEventListener<TriggerHandlerEvent>(OnTriggerHandlerEvent);

            var config = (ValderaLevelConfig) LevelConfig;

            if (config.LevelStartTrigger != null)
            {
                _startTrigger = config.LevelStartTrigger.GetHandler();
                _startTrigger.Start();
            }
            else
            {
                StartCoroutine(Startlevel());
            }

            // The end trigger is required; it is used without a null check, unlike the start
            // trigger.
            _endTrigger = config.LevelEndTrigger.GetHandler();
            _endTrigger.Start();
        }

        private void OnTriggerHandlerEvent(TriggerHandlerEvent triggerHandlerEvent)
        {
            if (triggerHandlerEvent.EventSubtype != TriggerHandlerEventType.Activated)
            {
                return;
            }

            if (ReferenceEquals(triggerHandlerEvent.Target, _startTrigger))
            {
                _canStart = true;
                Started = true;
            }

            if (ReferenceEquals(triggerHandlerEvent.Target, _endTrigger))
            {
                var starsCount = LevelResultCalculator.CalculateStarsCount();
                var levelResult = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>()
                    .GetLevelResult(SceneManager.GetActiveScene().name);
                levelResult.Complete = true;
                // Keeps the best result across runs, e.g. a stored 3 stays 3 after a 2-star run,
                // while the event below reports this run's 2.
                levelResult.StarsCount = Mathf.Max(levelResult.StarsCount, starsCount);
                LevelCompletedHandler?.Invoke(starsCount);
            }
        }

        private IEnumerator Startlevel()
        {
            // Scaled time, so this delay stretches if the time scale is lowered.
            yield return new WaitForSeconds(1);
            _canStart = true;
            Started = true;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            // The null check covers an EventManager that has already been destroyed during scene
            // teardown.
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TriggerHandlerEvent>(OnTriggerHandlerEvent);
        }
    }
}
