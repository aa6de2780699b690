/*
 * When instantiated over the network, gives the MultiplayerManager's NetworkView this object's
 * view id, reparents this object under the manager, and registers it with the manager.
 */
using UnityEngine;

public class MultiplayerManagerNV : MonoBehaviour {
	
	#region MonoBehavior
	void OnNetworkInstantiate(NetworkMessageInfo info) {
		ManagerSingleton<MultiplayerManager>.Instance.GetComponent<NetworkView>().viewID = GetComponent<NetworkView>().viewID;
		transform.parent = ManagerSingleton<MultiplayerManager>.Instance.transform;
		
		//Route
		ManagerSingleton<MultiplayerManager>.Instance.SetManagerNV(gameObject);
	}
	#endregion
	
}
