/*
 * A condition asset that counts one resource in the current level. CurrentCount truncates the
 * level's float count, so 2.9 counts as 2, and IsComplete needs at least NeededCount, which
 * defaults to 1.
 */
using Belmera.Game.Resources;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Met once the level holds NeededCount of its resource.
    /// </summary>
    public abstract class LevelCondition : ScriptableObject
    {
        [SerializeField] private Resource _resource;
        [SerializeField] private int _neededCount = 1;
        [SerializeField] private Sprite _sprite;

        public int NeededCount => _neededCount;
        public Sprite Sprite => _sprite;
        public int CurrentCount => (int) Level.Instance.GetResourceCount(_resource);
        public bool IsComplete => CurrentCount >= _neededCount;
    }
}
