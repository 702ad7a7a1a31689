/*
 * If a window is already open, pushes it onto the window stack, creating the stack if needed;
 * otherwise hides the BlackRect. Then plays the fake animated show and becomes the current window.
 */
using System.Collections.Generic;
using Belmera.Utils.Singleton;

public class GuidesListWindow : Window
{
    public override void Show()
    {
        if(CurrentWindow != null)
        {
            if(_windowsStack == null)
            {
                _windowsStack = new Stack<Window>();
            }
            _windowsStack.Push(CurrentWindow);
        }
        else
        {
            SceneSingleton<BlackRect>.Instance.Hide();
        }

        FakeAnimatedShow();

        CurrentWindow = this;
    }
}
