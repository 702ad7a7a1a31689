// Stand-in for the Unity engine: Animator, recording the state played and the parameters set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string _stateName;

        internal AnimatorStateInfo(string stateName)
        {
            _stateName = stateName;
        }

        /// <summary>Matches the state name alone or with its layer ("Base Layer.idle").</summary>
        public bool IsName(string name)
        {
            return _stateName != null && (name == _stateName || name == "Base Layer." + _stateName);
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] private string _currentState;
        [NonSerialized] private string _lastTrigger;
        [NonSerialized] private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void Play(string stateName)
        {
            _currentState = stateName;
        }

        public void SetTrigger(string name)
        {
            _lastTrigger = name;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.TryGetValue(name, out float value) ? value : 0f;
        }

        /// <summary>
        /// The layer index is ignored, and the state from the last Play call is reported at once,
        /// whereas Unity applies Play only on the next update.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_currentState);
        }
    }
}
