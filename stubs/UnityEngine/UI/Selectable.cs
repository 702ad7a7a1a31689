// Stand-in for the Unity engine: Selectable, the base of interactive UI controls.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState
    {
        [SerializeField] private Sprite _highlightedSprite;
        [SerializeField] private Sprite _pressedSprite;
        [SerializeField] private Sprite _selectedSprite;
        [SerializeField] private Sprite _disabledSprite;

        public Sprite highlightedSprite { get => _highlightedSprite; set => _highlightedSprite = value; }
        public Sprite pressedSprite { get => _pressedSprite; set => _pressedSprite = value; }
        public Sprite selectedSprite { get => _selectedSprite; set => _selectedSprite = value; }
        public Sprite disabledSprite { get => _disabledSprite; set => _disabledSprite = value; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable { get; set; } = true;

        public SpriteState spriteState { get; set; }

        public virtual bool IsInteractable()
        {
            return interactable;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }
}
