/*
 * Slides a counter panel in whenever MetaObject reports a found hidden object, showing the count
 * out of 50. It holds the panel for delay seconds of real time, then slides it back out.
 */
using System.Collections;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HiddenObjectWindow : MonoBehaviour
{
    [SerializeField] [Range(2, 10)] float speed = 3f;
    [SerializeField] [Range(0.1f, 3f)] float delay = 1f;
    [SerializeField] private Image icon;
    [SerializeField] private TextMeshProUGUI countText;
    RectTransform rectTransform;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        MetaObject.HiddenObjectFoundHandler += OnObjectFound;
    }

    private void OnObjectFound(int count)
    {
        countText.SetText(count.ToString() + "/50");
        // A slide still running is stopped, so it cannot pull against the new one.
        StopAllCoroutines();
        StartCoroutine(Show());
    }

    void OnDestroy()
    {
        MetaObject.HiddenObjectFoundHandler -= OnObjectFound;
    }

    private IEnumerator Show()
    {
        // The panel moves left by speed units per physics step until its x reaches 0. With speed
        // 3, a panel starting at x 200 needs 67 steps.
        while (rectTransform.anchoredPosition.x > 0)
        {
            rectTransform.anchoredPosition += Vector2.left * speed;
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSecondsRealtime(delay);
        StartCoroutine(Hide());
    }

    private IEnumerator Hide()
    {
        // Hide runs as its own coroutine, which StopAllCoroutines in OnObjectFound also stops.
        while (rectTransform.anchoredPosition.x < 200f)
        {
            rectTransform.anchoredPosition -= Vector2.left * speed;
            yield return new WaitForFixedUpdate();
        }
    }
}
