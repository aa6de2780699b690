using UnityEngine;

/// <summary>
/// Changes the state of some other game object. Fast alternative to a set of BroadcastMessage("OnActivate", false, SendMessageOptions.DontRequireReceiver); calls.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// Each click sets the target to the fixed state. It does not toggle.
	/// </summary>
	void OnClick ()
	{
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
