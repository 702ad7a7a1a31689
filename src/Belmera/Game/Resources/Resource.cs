using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// A kind of resource; its name is its key. A persistent resource (hidden objects, puzzle
    /// pieces, lockers) is kept in the player's profile rather than in the level.
    /// </summary>
    [CreateAssetMenu(menuName = "Resources/Resource")]
    public class Resource : ScriptableObject
    {
        [SerializeField] private bool _persistent;

        public bool Persistent => _persistent;
    }
}
