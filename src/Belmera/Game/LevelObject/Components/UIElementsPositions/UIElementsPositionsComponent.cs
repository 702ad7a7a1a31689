using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.UIElementsPositions
{
    /// <summary>
    /// Where UI elements (badges, icons) sit over a level object, per element prefab.
    /// </summary>
    public class UIElementsPositionsComponent : MonoBehaviour
    {
        [SerializeField] private List<UIElementPosition> _positions = new List<UIElementPosition>();

        public UIElementPosition GetUIElementPositionFor(GameObject element)
        {
            return _positions.Find(position => position.Element == element);
        }
    }
}
