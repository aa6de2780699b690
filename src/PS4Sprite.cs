/*
 * Holds inspector-set references to a UI2DSprite and a Sprite plus a width and height; it defines
 * no behaviour.
 */
using UnityEngine;

//
// Requires UI2DSprite.cs from NGUI
//
public class PS4Sprite : MonoBehaviour
{
#region Private Serialized Member Variables
	[SerializeField]
	private UI2DSprite	_ui2dsprite	= null;
	[SerializeField]
	private int			_width		= 0;
	[SerializeField]
	private int			_height		= 0;
	[SerializeField]
	private Sprite		_sprite		= null;
#endregion
}
