using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses the copies of a prefab: an inactive copy comes back, else a new inactive one is made, for
/// the caller to place and show.
/// </summary>
public static class PoolManager
{
    private static readonly Dictionary<GameObject, List<GameObject>> s_pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(GameObject prefab)
    {
        List<GameObject> pool;
        if (!s_pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            s_pools[prefab] = pool;
        }
        pool.RemoveAll(copy => copy == null);
        GameObject spawned = pool.Find(copy => !copy.activeSelf);
        if (spawned == null)
        {
            spawned = (GameObject)Object.Instantiate(prefab);
            spawned.SetActive(false);
            pool.Add(spawned);
        }
        return spawned;
    }
}
