/*
 * Pools GameObjects per prefab Object with the same used and unused bookkeeping as the component
 * pool. Spawn reactivates unused instances first and instantiates any shortfall as active. PreLoad
 * instantiates only enough inactive instances to reach the requested count. Unspawn moves an
 * instance back to the unused list and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;



public class GameObjectPool : ManagerSingleton<GameObjectPool>
{
    public bool mo_SendBroadcastMessageEnabled;

    /// <summary>
    /// Keys are the prefab Objects passed to Spawn or PreLoad, and the values are the instances
    /// made from them.
    /// </summary>
    public Dictionary<Object, List<GameObject>> mdo_UsedByPrefab = new Dictionary<Object, List<GameObject>>();
    public Dictionary<Object, List<GameObject>> mdo_UnusedByPrefab = new Dictionary<Object, List<GameObject>>();
    /// <summary>
    /// Reverse map from each active instance to its prefab; Unspawn depends on it.
    /// </summary>
    public Dictionary<GameObject, Object> mdo_Used = new Dictionary<GameObject, Object>();

    private void AddEntry(Dictionary<Object, List<GameObject>> dict, Object prefab, GameObject go)
    {
        List<GameObject> gos;
        if (!dict.TryGetValue(prefab, out gos))
        {
            gos = new List<GameObject>();
            dict.Add(prefab, gos);
        }
		gos.Add(go);
    }

    /// <summary>
    /// False means the prefab has no list or the object is not in it; an emptied list stays in the
    /// map.
    /// </summary>
    private bool RemoveEntry(Dictionary<Object, List<GameObject>> dict, Object prefab, GameObject go)
    {
        List<GameObject> gos;
        if (!dict.TryGetValue(prefab, out gos))
        {
            return false;
        }

        if (gos.Exists(p => p == go))
        {
            gos.Remove(go);
            return true;
        }
        return false;
    }

    private void AddUnusedGameObject(Object prefab, GameObject go)
    {
        AddEntry(mdo_UnusedByPrefab, prefab, go);
    }

    private void AddUsedGameObject(Object prefab, GameObject go)
    {
        // Dictionary.Add throws on a repeated key, so an object already marked used cannot be
        // added again.
        mdo_Used.Add(go, prefab);
        AddEntry(mdo_UsedByPrefab, prefab, go);
    }

    /// <summary>
    /// Instantiate's result is cast to GameObject, so the prefab must be a GameObject.
    /// </summary>
    private List<GameObject> SpawnMultiple(Object prefab, int spawnCount, bool enabled)
    {
        List<GameObject> gos = new List<GameObject>();
        for (int i = 0; i < spawnCount; i++)
        {
            GameObject newGo = (GameObject)Instantiate(prefab);
            newGo.SetActive(enabled);
            if (enabled)
            {
                AddUsedGameObject(prefab, newGo);
            }
            else
            {
                AddUnusedGameObject(prefab, newGo);
            }
            gos.Add(newGo);
        }
        return gos;
    }

    private List<GameObject> SpawnOrPrespawnMultiple(Object prefab, bool isPrespawn, int spawnCount = -1)
    {
        List<GameObject> gos = new List<GameObject>();

        // A null prefab yields an empty list here, not null, so callers can iterate the result
        // directly.
        if (prefab == null)
        { 
            return gos;
        }

        if (mdo_UnusedByPrefab.ContainsKey(prefab))
        {
			List<GameObject> unused = mdo_UnusedByPrefab[prefab];
            if (unused.Count > 0)
            {
                // When preloading, this is what is still missing: 10 unused and PreLoad of 30
                // instantiates 20 more inactive objects.
                int newSpawnCount = spawnCount - unused.Count;

                if (!isPrespawn)
                {
					// Reuse takes at most spawnCount unused objects. With 5 unused and a
					// request for 2, 2 are returned, and the count of -3 instantiates nothing.
					int i = Mathf.Min(unused.Count, spawnCount);
                    for (int k = 0; k < i; k++)
                    {
                        // Taking from the tail reuses the most recently returned object and keeps
                        // RemoveAt cheap.
                        GameObject go = unused[unused.Count - 1];
                        go.SetActive(true);
                        unused.RemoveAt(unused.Count - 1);
                        AddUsedGameObject(prefab, go);

                        if (mo_SendBroadcastMessageEnabled)
                        {
                            go.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
                        }

                        gos.Add(go);
                    }
                }
                spawnCount = newSpawnCount;
            }
        }

        List<GameObject> newGos = SpawnMultiple(prefab, spawnCount, !isPrespawn);
        gos.AddRange(newGos);

        return gos;
    }

    public List<GameObject> Spawn(Object prefab, int count)
    {
        return SpawnOrPrespawnMultiple(prefab, false, count);
    }

    /// <summary>
    /// Returns only the newly created inactive objects, and an empty list when the stock already
    /// meets the count.
    /// </summary>
    public List<GameObject> PreLoad(Object prefab, int count)
    {
        return SpawnOrPrespawnMultiple(prefab, true, count);
    }

    public bool Unspawn(GameObject objectToDestroy)
    {
        if (objectToDestroy == null)
        {
            return false;
        }

        Object prefab;

        // Objects never spawned, or already returned, are not in the used map; they are logged as
        // errors and left untouched.
        if (!mdo_Used.TryGetValue(objectToDestroy, out prefab))
        {
            Debug.LogError("PoolManager - Unspawn objectToDestroy not found in used objects");
            return false;
        }

        mdo_Used.Remove(objectToDestroy);
        RemoveEntry(mdo_UsedByPrefab, prefab, objectToDestroy);

        AddEntry(mdo_UnusedByPrefab, prefab, objectToDestroy);
        // Deactivated after the maps are updated; nothing is destroyed, so the object stays in the
        // scene for reuse.
        objectToDestroy.SetActive(false);
        return true;
    }
}
