/*
 * Keeps a pool of instances of each prefab component so they can be reused instead of created
 * again. Spawn, SpawnOne and PreLoad all go through SpawnOrPrespawnMultiple. A spawn first
 * reactivates instances from the unused list and then instantiates the rest as active. A preload
 * only instantiates enough inactive instances to bring the unused list up to the requested count.
 * Unspawn finds the prefab of an instance through mdo_Used, moves it from the used list to the
 * unused list and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComponentPool<T> : ManagerSingleton<ComponentPool<T>> where T : MonoBehaviour
{
    public bool mo_SendBroadcastMessageEnabled;

    /// <summary>
    /// Both per-prefab maps are keyed by the prefab component and hold the clones made from it; a
    /// prefab can appear in both at once.
    /// </summary>
    public Dictionary<T, List<T>> mdo_UsedByPrefab = new Dictionary<T, List<T>>();
    public Dictionary<T, List<T>> mdo_UnusedByPrefab = new Dictionary<T, List<T>>();
    /// <summary>
    /// Maps each active clone back to its prefab, which is the only way Unspawn learns which lists
    /// to update.
    /// </summary>
    public Dictionary<T, T> mdo_Used = new Dictionary<T, T>();

    private void AddEntry(Dictionary<T, List<T>> dict, T prefab, T comp)
    {
        List<T> comps;
        if (!dict.TryGetValue(prefab, out comps))
        {
            comps = new List<T>();
            dict.Add(prefab, comps);
        }
        comps.Add(comp);
    }

    /// <summary>
    /// Returns false when the prefab has no list yet or when the clone is not in it; the list
    /// itself is kept even when it becomes empty.
    /// </summary>
    private bool RemoveEntry(Dictionary<T, List<T>> dict, T prefab, T comp)
    {
        List<T> comps;
        if (!dict.TryGetValue(prefab, out comps))
        {
            return false;
        }

        if (comps.Exists(p => p == comp))
        {
            comps.Remove(comp);
            return true;
        }
        return false;
    }

    private void AddUnusedComp(T prefab, T comp)
    {
        AddEntry(mdo_UnusedByPrefab, prefab, comp);
    }

    /// <summary>
    /// Dictionary.Add throws if the clone is already registered as used, so a clone must not be
    /// marked used twice.
    /// </summary>
    private void AddUsedComp(T prefab, T comp)
    {
        mdo_Used.Add(comp, prefab);
        AddEntry(mdo_UsedByPrefab, prefab, comp);
    }

    /// <summary>
    /// A count of zero or less runs the loop zero times and returns an empty list. This is how a
    /// request already covered by reuse instantiates nothing.
    /// </summary>
    private List<T> SpawnMultiple(T prefab, int spawnCount, bool enabled)
    {
        List<T> comps = new List<T>();
        for (int i = 0; i < spawnCount; i++)
        {
            T newComp = (T)Instantiate(prefab);
            newComp.gameObject.SetActive(enabled);
            if (enabled)
            {
                AddUsedComp(prefab, newComp);
            }
            else
            {
                AddUnusedComp(prefab, newComp);
            }
            comps.Add(newComp);
        }
        return comps;
    }

    private List<T> SpawnOrPrespawnMultiple(T prefab, bool isPrespawn, int spawnCount = -1)
    {
        if (prefab == null)
        {
            return null;
        }

        List<T> comps = new List<T>();

        if (mdo_UnusedByPrefab.ContainsKey(prefab))
        {
            List<T> unused = mdo_UnusedByPrefab[prefab];
            if (unused.Count > 0)
            {
                // For a preload this is the shortfall: with 3 unused and PreLoad(prefab, 30), 27
                // new inactive clones are made, so 30 end up waiting.
                int newSpawnCount = spawnCount - unused.Count;

                if (!isPrespawn)
                {
                    // Takes the smaller of the request and the stock. A request for 7 with 5
                    // unused reactivates all 5, and newSpawnCount of 2 then instantiates 2 more.
                    int i = spawnCount < unused.Count ? spawnCount : unused.Count;
                    for (int k = 0; k < i; k++)
                    {
                        // Clones are taken from the end of the list, so the most recently
                        // unspawned one is reused first and RemoveAt does not shift the list.
                        T comp = unused[unused.Count - 1];
                        comp.gameObject.SetActive(true);
                        unused.RemoveAt(unused.Count - 1);
                        AddUsedComp(prefab, comp);

                        if (mo_SendBroadcastMessageEnabled)
                        {
                            comp.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
                        }

                        comps.Add(comp);
                    }
                }
                spawnCount = newSpawnCount;
            }
        }

        List<T> newComps = SpawnMultiple(prefab, spawnCount, !isPrespawn);
        comps.AddRange(newComps);

        return comps;
    }

    public bool IsAvailablePreloaded(T prefab)
    {
        if (!mdo_UnusedByPrefab.ContainsKey(prefab))
        {
            return false;
        }

        List<T> unused = mdo_UnusedByPrefab[prefab];
        return (unused.Count > 0);
    }

    public T SpawnOne(T prefab)
    {
        // Reused clones are added before new ones, so index 0 is a reactivated clone whenever one
        // was available.
        return SpawnOrPrespawnMultiple(prefab, false, 1)[0];
    }

    public List<T> Spawn(T prefab, int count)
    {
        return SpawnOrPrespawnMultiple(prefab, false, count);
    }

    public List<T> PreLoad(T prefab, int count)
    {
        return SpawnOrPrespawnMultiple(prefab, true, count);
    }

    public bool Unspawn(T objectToUnspawn)
    {
        if (objectToUnspawn == null)
        {
            return false;
        }

        T prefab;

        // Only clones that are currently spawned are in mdo_Used; a preloaded clone or one already
        // unspawned lands here and logs an error.
        if (!mdo_Used.TryGetValue(objectToUnspawn, out prefab))
        {
            Debug.LogError("PoolManager - Unspawn objectToDestroy not found in used objects");
            return false;
        }

        mdo_Used.Remove(objectToUnspawn);
        RemoveEntry(mdo_UsedByPrefab, prefab, objectToUnspawn);

        AddEntry(mdo_UnusedByPrefab, prefab, objectToUnspawn);
        // No message is broadcast on the way back, unlike the optional OnSpawned broadcast when a
        // clone is reused.
        objectToUnspawn.gameObject.SetActive(false);
        return true;
    }
}
