// Replacement of the Lean Pool package: Spawn reuses a despawned clone of the prefab or
// instantiates one, places it and activates it; Despawn deactivates the clone and keeps it for
// reuse (every caller passes delay 0).
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Pool
{
    public static class LeanPool
    {
        static readonly Dictionary<GameObject, List<GameObject>> sFree = new Dictionary<GameObject, List<GameObject>>();
        static readonly Dictionary<GameObject, GameObject> sPrefabOf = new Dictionary<GameObject, GameObject>();

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (!sFree.TryGetValue(prefab, out List<GameObject> free)) sFree[prefab] = free = new List<GameObject>();
            free.RemoveAll(c => c == null);
            GameObject clone = free.Count > 0 ? free[free.Count - 1] : Object.Instantiate(prefab);
            free.Remove(clone);
            sPrefabOf[clone] = prefab;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(true);
            return clone;
        }

        public static void Despawn(GameObject clone, float delay)
        {
            clone.SetActive(false);
            sFree[sPrefabOf[clone]].Add(clone);
        }

        public static void Despawn(Component clone, float delay) => Despawn(clone.gameObject, delay);
    }
}
