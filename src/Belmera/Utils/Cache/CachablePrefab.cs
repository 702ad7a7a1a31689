using UnityEngine;

namespace Belmera.Utils.Cache
{
    /// <summary>
    /// Marks a prefab whose instances PrefabsCache reuses.
    /// </summary>
    public class CachablePrefab : MonoBehaviour
    {
        /// <summary>
        /// The prefab an instance was made from.
        /// </summary>
        public CachablePrefab Prefab { get; set; }
    }
}
