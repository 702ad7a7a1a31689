/*
 * Maps LevelObject state names to tooltip texts set in the inspector; GetCurrentState looks up the
 * entry for the current state of the LevelObject on the same object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Tooltip
{
    /// <summary>
    /// The tooltip text of a level object per state.
    /// </summary>
    public class TooltipComponent : MonoBehaviour
    {
        [Serializable]
        public class TooltipState
        {
            [SerializeField] private string _stateName;
            [SerializeField] private string _tooltipText;

            public string StateName => _stateName;
            public string TooltipText => _tooltipText;
        }

        [SerializeField] private List<TooltipState> _states = new List<TooltipState>();

        public TooltipState GetCurrentState()
        {
            var levelObject = GetComponent<LevelObject>();
            // Returns null when there is no LevelObject or no entry for the current state; with
            // duplicate state names, Find returns the first in the list.
            return levelObject == null ? null : _states.Find(state => state.StateName == levelObject.CurrentStateName);
        }
    }
}
