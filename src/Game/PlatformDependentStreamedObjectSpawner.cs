/*
 * Once the object is running (in Start), instantiates the prefab chosen by the
 * PlatformDependentStreamedGameObject field and attaches it under this object at the local origin
 * with no rotation and unit scale. The field is turned into a GameObject by its implicit
 * conversion, and a null result only logs a message.
 */
using UnityEngine;

namespace Game
{
	public class PlatformDependentStreamedObjectSpawner : MonoBehaviour 
	{

		public PlatformDependentStreamedGameObject GameObjectToSpawn;

		// Use this for initialization
		void Start () 
		{
			GameObject obj= GameObjectToSpawn; // calling the implicit conversion operator
			if( obj != null )
			{
				GameObject spawnedCopy= UnityEngine.Object.Instantiate( obj ) as GameObject;		
				// Setting transform.parent keeps the world pose, so the local values below are
				// reset afterwards to sit the copy exactly on the spawner.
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
