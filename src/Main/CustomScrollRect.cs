/*
 * Button handlers that move a ScrollRect's vertical normalized position by a fixed 0.1 per call,
 * so ten presses cross the whole 0 to 1 range.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Main
{
    public class CustomScrollRect : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private Scrollbar _scrollBar;

        public void ScrollUp()
        {
            _scrollRect.verticalNormalizedPosition += 0.1f;
        }
        
        public void ScrollDown()
        {
            _scrollRect.verticalNormalizedPosition -= 0.1f;
        }
    }
}
