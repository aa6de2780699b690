/*
 * Preloads every prefab in the serialized list into the GameObject pool when this object awakes.
 */
using UnityEngine;

public class PrefabData : ManagerSingleton<PrefabData>
{
	[SerializeField]
	private GameObject[] mto_PrefabList;

	public int preloadCount = 30;

	protected override void Awake()
	{
		base.Awake();

		foreach(GameObject toPrefab in mto_PrefabList)
		{
			// Needs the GameObject pool to be awake already. A prefab listed twice is not doubled,
			// because the second preload finds the count already met.
			GameObjectPool.Instance.PreLoad(toPrefab, preloadCount);
						
		}

	}
}
