/*
 * A serializable inspector entry that places a UI element: which object, and its position and
 * scale, read-only in code. Scale defaults to one, so an unset entry keeps the element's size.
 */
using System;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.UIElementsPositions
{
    [Serializable]
    public class UIElementPosition
    {
        [SerializeField] private GameObject _element;
        [SerializeField] private Vector3 _elementPosition;
        [SerializeField] private Vector3 _elementScale = Vector3.one;

        public GameObject Element => _element;
        public Vector3 ElementPosition => _elementPosition;
        public Vector3 ElementScale => _elementScale;
    }
}
