/*
 * Shows a loading bar during scene switches. It hides itself on init and reappears with an empty
 * bar when a switch starts. The bar fills its first half from reported progress, and on finish a
 * timed fill runs it to full before it hides and shows _text. Destroying it outside the editor
 * kills the whole process.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class Preloader : ApplicationSingleton<Preloader>
{
    protected override void Init()
    {
        Profile.ValderaPlayerProfile.Initialize();
        gameObject.SetActive(false);

        EventManager.Instance.AddEventListener<SceneSwitcherEvent>(OnSceneSwitcherEvent);
    }

    private void OnDestroy()
    {
        if (Application.isEditor)
        {
            return;
        }

        Process.GetCurrentProcess().Kill();
    }

    private void OnSceneSwitcherEvent(SceneSwitcherEvent sceneSwitcherEvent)
    {
        switch (sceneSwitcherEvent.EventSubtype)
        {
            case SceneSwitcherEventType.Start:
                _progress.fillAmount = 0f;
                gameObject.SetActive(true);
                break;
            case SceneSwitcherEventType.Finish:
                // A coroutine cannot start on an inactive object, so a finish without a preceding
                // start is skipped.
                if (isActiveAndEnabled)
                {
                    StartCoroutine(FakeAnimation());
                }

                break;
            case SceneSwitcherEventType.Progress:
                if (sceneSwitcherEvent.Progress > _progress.fillAmount)
                    _progress.fillAmount = sceneSwitcherEvent.Progress * 0.5f;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    [SerializeField] private Image _progress;
    [SerializeField] private GameObject _text;

    IEnumerator FakeAnimation()
    {
        _progress.fillAmount = 0.5f;

        WaitForSeconds wait = new WaitForSeconds(0.1f);
        while (_progress.fillAmount < 1f)
        {
            yield return wait;
            // Starting from 0.5, seven steps of 0.08 reach 1.06, so the fill completes in about
            // 0.7 seconds.
            _progress.fillAmount += 0.08f;
        }

        gameObject.SetActive(false);

        _text.SetActive(true);
    }
}
