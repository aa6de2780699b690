/*
 * In Awake, instantiates the GameObject produced by the PlatformDependentGameObject field and
 * parents it under this object with an identity local transform. Doing this in Awake makes the
 * copy exist before other components' Start runs. A null conversion result only logs.
 */
using UnityEngine;

namespace Game
{
	public class PlatformSpecificSpawner : MonoBehaviour 
	{
		public PlatformDependentGameObject GameObjectToSpawn;
		
		void Awake()
		{
			GameObject obj= GameObjectToSpawn; // calling the implicit conversion operator
			if( obj != null )
			{
				GameObject spawnedCopy= UnityEngine.Object.Instantiate( obj ) as GameObject;		
				// Reparenting keeps world position, so the local transform is reset next.
				spawnedCopy.transform.parent= this.transform;		
				
				spawnedCopy.transform.localPosition= Vector3.zero;
				spawnedCopy.transform.localRotation= Quaternion.identity;
				spawnedCopy.transform.localScale= Vector3.one;			
				
			}
			else
				Debug.Log("gameObjectToSpawn shoud not be null");
		}
	}
}
