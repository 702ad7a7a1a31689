/*
 * Once at startup, scrolls the map's ScrollRect to a horizontal position taken from the selector's
 * x.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MapFocus : MonoBehaviour
{
    [SerializeField]
    private RectTransform selector;

    [SerializeField]
    private RectTransform mapImage;

    private ScrollRect scrollRect;

    private float x;
    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        scrollRect = GetComponent<ScrollRect>();

        float distance = mapImage.rect.width - Screen.width;
        // Example: a map 3000 wide on a screen 1000 wide gives distance 2000, and a selector at x
        // 200 gives (1000 + 200) / 2000 = 0.6.
        x = distance / 2 + selector.anchoredPosition.x;
        x /= distance;
        scrollRect.normalizedPosition = new Vector2(x, 0);
    }
}
