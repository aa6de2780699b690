/*
 * Exposes the coloured square so the side panel can tint it with the team colour.
 */
using UnityEngine;

public class PlayerInfoPanelColoredLayerVariables : MonoBehaviour
{
	[SerializeField] private UISprite _colorSquare= null;
	public UISprite ColorSquare
	{
		get { return _colorSquare; }
	}
}
