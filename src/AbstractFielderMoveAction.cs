using UnityEngine;

/// <summary>
/// Plain MonoBehaviour with empty hooks, not a behaviour-tree task.
/// </summary>
public class AbstractFielderMoveAction : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
