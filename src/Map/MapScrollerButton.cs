/*
 * Scrolls a map ScrollRect continuously while this element is held down, adding a fixed step to
 * its normalized position on every frame.
 */
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Map
{
    public class MapScrollerButton : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private ScrollRect _mapScrollRect;
        
        [SerializeField]
        private Vector2 _scrollDirection;

        private bool _active;

        public void OnPointerDown(PointerEventData eventData)
        {
            _active = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _active = false;
        }

        private void Update()
        {
            if (!_active)
            {
                return;
            }

            // The step is direction / sensitivity / 10 per frame: direction (1, 0) with
            // sensitivity 1 moves 0.1 per frame, and a higher sensitivity scrolls more slowly.
            _mapScrollRect.normalizedPosition += _scrollDirection/_mapScrollRect.scrollSensitivity/10;
        }
    }
}
