/*
 * In Awake, points the reference font atlas at the PC atlas, so widgets that use the reference
 * atlas draw with the PC atlas's sprites.
 */
using UnityEngine;

public class PlatformAtlasManager : MonoBehaviour 
{
	[SerializeField] private UIAtlas _heroicCondensedRefAtlas= null;
	[SerializeField] private UIAtlas _heroicCondensedPS4Atlas= null;
	[SerializeField] private UIAtlas _heroicCondensedXB1Atlas= null;
	[SerializeField] private UIAtlas _heroicCondensedPCAtlas= null;
	
	void Awake() 
	{
		_heroicCondensedRefAtlas.replacement= _heroicCondensedPCAtlas;		
	}
}
