// Stand-in for the Unity engine: TMP_InputField, an editable text that reports changes.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Stores the text with null as empty, and invokes onValueChanged only when it changes.
    /// </summary>
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string _text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get { return _text; }
            set
            {
                string newText = value ?? "";
                if (_text == newText)
                {
                    return;
                }
                _text = newText;
                onValueChanged.Invoke(newText);
            }
        }
    }
}
