using System.Collections;
using System.Collections.Generic;
using Belmera.Utils.Singleton;
using UnityEngine;

/// <summary>
/// A UI window: its panel is active exactly while it is shown. Show dims the scene behind the
/// black rect and keeps the window it opened over on a stack; Close returns to that window, or
/// lifts the black rect when none is left.
/// </summary>
public class Window : MonoBehaviour
{
    private const float ShowTime = 0.2f;

    [SerializeField] protected GameObject _window;

    protected static Stack<Window> _windowsStack;

    protected static Window CurrentWindow { get; set; }

    private Coroutine _showAnimation;

    public virtual void Show()
    {
        if (CurrentWindow != null && CurrentWindow != this)
        {
            if (_windowsStack == null)
            {
                _windowsStack = new Stack<Window>();
            }

            _windowsStack.Push(CurrentWindow);
        }

        SceneSingleton<BlackRect>.Instance.Show();
        FakeAnimatedShow();
        _window.transform.localScale = Vector3.zero;
        _showAnimation = StartCoroutine(AnimateShow());
        CurrentWindow = this;
    }

    public virtual void Close()
    {
        if (_showAnimation != null)
        {
            StopCoroutine(_showAnimation);
            _showAnimation = null;
        }

        _window.SetActive(false);
        if (CurrentWindow != this)
        {
            return;
        }

        CurrentWindow = _windowsStack != null && _windowsStack.Count > 0 ? _windowsStack.Pop() : null;
        if (CurrentWindow == null)
        {
            SceneSingleton<BlackRect>.Instance?.Hide();
        }
    }

    /// <summary>
    /// Shows the panel at full size at once.
    /// </summary>
    protected void FakeAnimatedShow()
    {
        _window.SetActive(true);
        _window.transform.localScale = Vector3.one;
    }

    private IEnumerator AnimateShow()
    {
        for (var time = 0f; time < ShowTime; time += Time.unscaledDeltaTime)
        {
            _window.transform.localScale = Vector3.one * (time / ShowTime);
            yield return null;
        }

        _window.transform.localScale = Vector3.one;
        _showAnimation = null;
    }
}
