// Stand-in for the Unity engine: ToggleGroup, keeping at most one of its active toggles on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Finds its members on every call by scanning all live, enabled Toggles on active objects
    /// whose group is this one, where Unity keeps a list that toggles register with.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
        /// <summary>The group's toggles that are on, on active objects.</summary>
        public IEnumerable<Toggle> ActiveToggles()
        {
            List<Toggle> result = new List<Toggle>();
            foreach (Toggle toggle in Members())
            {
                if (toggle.isOn)
                {
                    result.Add(toggle);
                }
            }
            return result;
        }

        internal bool AnyOtherOn(Toggle except)
        {
            foreach (Toggle toggle in ActiveToggles())
            {
                if (toggle != except)
                {
                    return true;
                }
            }
            return false;
        }

        internal void NotifyToggleOn(Toggle on, bool sendCallback)
        {
            foreach (Toggle toggle in Members())
            {
                if (toggle != on && toggle.isOn)
                {
                    if (sendCallback)
                    {
                        toggle.isOn = false;
                    }
                    else
                    {
                        toggle.SetIsOnWithoutNotify(false);
                    }
                }
            }
        }

        private List<Toggle> Members()
        {
            List<Toggle> members = new List<Toggle>();
            foreach (MonoBehaviour mb in Engine.Behaviours)
            {
                if (mb is Toggle toggle && toggle.IsAlive && toggle.group == this && toggle.enabled && toggle.gameObject.activeInHierarchy)
                {
                    members.Add(toggle);
                }
            }
            return members;
        }
    }
}
