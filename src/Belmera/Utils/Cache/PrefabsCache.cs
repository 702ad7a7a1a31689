/*
 * A per-scene pool of CachablePrefab instances, keyed by their source prefab.
 * GetCachedInstanceForPrefab pops a free instance or instantiates a new one and records its
 * prefab. FreeCachedInstance deactivates an instance, parents it to the cache and pushes it back,
 * so the most recently freed instance is reused first.
 */
using System.Collections.Generic;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Utils.Cache
{
    /// <summary>
    /// Reuses the instances of cachable prefabs: a freed instance is kept, inactive, for the next
    /// request of its prefab.
    /// </summary>
    public class PrefabsCache : SceneSingleton<PrefabsCache>
    {
        private readonly Dictionary<CachablePrefab, Stack<CachablePrefab>> _free =
            new Dictionary<CachablePrefab, Stack<CachablePrefab>>();

        public GameObject GetCachedInstanceForPrefab(CachablePrefab prefab)
        {
            CachablePrefab instance;
            if (_free.TryGetValue(prefab, out var free) && free.Count > 0)
            {
                instance = free.Pop();
            }
            else
            {
                // Instantiate gets no parent, so a new instance starts at the scene root, while a
                // reused one is still under the cache.
                instance = Instantiate(prefab.gameObject).GetComponent<CachablePrefab>();
                // FreeCachedInstance picks the stack by this recorded prefab, so instances share a
                // pool only with copies of the same prefab.
                instance.Prefab = prefab;
            }

            instance.gameObject.SetActive(true);
            return instance.gameObject;
        }

        public void FreeCachedInstance(CachablePrefab instance)
        {
            if (!_free.TryGetValue(instance.Prefab, out var free))
            {
                free = new Stack<CachablePrefab>();
                _free[instance.Prefab] = free;
            }

            instance.gameObject.SetActive(false);
            // Passing false keeps the local position, rotation and scale values under the cache
            // instead of the world pose, so callers place the object again after reuse.
            instance.transform.SetParent(transform, false);
            free.Push(instance);
        }
    }
}
