using System.Collections.Generic;
using UnityEngine;

namespace Level
{
    /// <summary>
    /// Highlights a level object while its current state offers a task the level does not
    /// restrict.
    /// </summary>
    public class Highlight : MonoBehaviour
    {
        [SerializeField] private Material _highlightMaterial;

        protected IEnumerable<Renderer> Renderers => GetComponentsInChildren<Renderer>();

        protected Material HighlightMaterial => _highlightMaterial;

        protected virtual void Awake()
        {
        }

        protected virtual void StartHighlight()
        {
        }

        protected virtual void StopHighlight()
        {
        }
    }
}
