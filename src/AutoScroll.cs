/*
 * Scrolls the ScrollRect on this object from top to bottom in a coroutine, one small step per
 * fixed update. PauseScroll holds it for three realtime seconds and restarts it only if it had
 * already finished while not at the bottom.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoScroll : MonoBehaviour
{
    [SerializeField]
    private float speed;

    private ScrollRect scrollRect;

    private bool isPaused;

    private bool isStopped;

    private void Start()
    {
        scrollRect = GetComponent<ScrollRect>();
        scrollRect.normalizedPosition = new Vector2(0, 1);
        StartCoroutine(ScrollDown());
        Debug.Log(scrollRect.normalizedPosition);
    }
    IEnumerator ScrollDown()
    {
        while(scrollRect.normalizedPosition.y > 0)
        {
            if (isPaused)
            {
                // While paused, the loop waits three seconds of unscaled time before checking
                // again.
                yield return new WaitForSecondsRealtime(3);
            }
            else
            {
                yield return new WaitForFixedUpdate();
                // Each step lowers y by 0.005 times speed, so a speed of 2 moves 0.01 per step,
                // about 100 steps from top to bottom.
                scrollRect.normalizedPosition -= new Vector2(0, 0.005f * speed);
            }
            
        }
        // Paused reads this flag to decide whether a new scroll coroutine is needed.
        isStopped = true;
    }

    public void PauseScroll()
    {
        StartCoroutine(Paused());
    }

    IEnumerator Paused()
    {
        isPaused = true;
        yield return new WaitForSecondsRealtime(3);
        isPaused = false;
        if (isStopped)
        {
            if (scrollRect.normalizedPosition.y > 0)
            {
                isStopped = false;
                StartCoroutine(ScrollDown());
            }
        }
    }
}
