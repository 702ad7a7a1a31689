using System;
using UnityEngine;

namespace Level.ContextMenu
{
    /// <summary>
    /// The menu of tasks a level object with several tasks offers.
    /// </summary>
    public class ContextMenu : MonoBehaviour
    {
        /// <summary>
        /// Raised with the number of buttons shown.
        /// </summary>
        public static event Action<int> OnMenuShow;
    }
}
