/*
 * Caches Resources.Load results by path and can destroy a cached prefab, dropping its entry.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PrefabHelper {

	static Dictionary<string, Object> Paths = new Dictionary<string, Object>();

	public static Object GetPrefab(string ressourcePath) {

		Object o;
		if (!Paths.TryGetValue(ressourcePath,out o)) {
			o = Resources.Load(ressourcePath);
			// A path that loads nothing is cached as null, and later calls return that null
			// without loading again.
			Paths.Add(ressourcePath,o);
		}
		return o;

	}

	public static void DestroyPrefab(Object prefab) {
	
		string s = null;
		foreach(System.Collections.Generic.KeyValuePair<string, Object> kvp in Paths) {
		
			if (prefab==kvp.Value) {
				s = kvp.Key;
			}
		
		}

		// An object not in the cache only logs a warning and is not destroyed.
		if (s == null) {
			Debug.LogWarning("Prefab not found... you load this object without");
		} else {
			Paths.Remove(s);
			Object.DestroyImmediate(prefab);
		}
	
	}

}
