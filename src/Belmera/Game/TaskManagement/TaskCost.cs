/*
 * One resource amount a task needs; IsAvailable only compares, so a cost of 3 is met at exactly 3,
 * and checking spends nothing.
 */
using System;
using Belmera.Game.Resources;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    [Serializable]
    public class TaskCost
    {
        [SerializeField] private Resource _resource;
        [SerializeField] private float _resourceCount;

        public Resource Resource => _resource;
        public float ResourceCount => _resourceCount;

        /// <summary>
        /// Whether the level holds enough of the resource.
        /// </summary>
        public bool IsAvailable()
        {
            return Level.Level.Instance.GetResourceCount(_resource) >= _resourceCount;
        }
    }
}
