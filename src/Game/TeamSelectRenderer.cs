/*
 * Renders one team entry as a logo texture with an outline overlay. SetData stores the team,
 * clears both textures and copies the parent's layer onto this object and both children. The logo
 * appears only after SetTeamTexture, which indexes the texture manager's logo and normal-map
 * arrays by the team's enum value. SetTeamGlowState either replays the outline animation or hides
 * the outline by zeroing its alpha.
 */
using UnityEngine;

namespace Game
{
public class TeamSelectRenderer : UIRenderer< TeamData > 
{
	[SerializeField] private UITexture _teamTexture;
	[SerializeField] private UITexture _teamOutline;

	
	public TeamData Data { get; protected set; }
	
	public UITexture TeamTexture{ get{ return _teamTexture; } }
	public UITexture TeamOutline{ get{ return _teamOutline; } }
	
	public override void SetData( TeamData obj )
	{
		Data = obj;
		SetVisual();
	}
	
	private void SetVisual()
	{
		_teamTexture.mainTexture = null;
		_teamOutline.mainTexture = null;
		// Needs a parent transform; matching its layer keeps the entry visible to the same camera
		// culling mask as the parent.
		gameObject.layer = gameObject.transform.parent.gameObject.layer;
		_teamTexture.gameObject.layer = gameObject.transform.parent.gameObject.layer;
		_teamOutline.gameObject.layer = gameObject.transform.parent.gameObject.layer;
	}
	
	public void SetTeamTexture()
	{
		if( _teamTexture != null )
		{
			if( _teamTexture.mainTexture == null || _teamTexture.mainTexture != null )
			{
				_teamTexture.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[ (int)Data.Team ];
			}

			if( _teamTexture.material != null )
			{
				// Sets the team's normal map on the material's _BumpMap property.
				_teamTexture.material.SetTexture( "_BumpMap", ManagerSingleton<UITextureManager>.Instance.TeamNormalMaps[ (int)Data.Team ] );
			}
		}
	}
	
	public void SetTeamGlowState( bool state )
	{
		// Get the team outline object animation and play it. 
		(_teamOutline as UITexture).GetComponent<Animation>().Stop(); 
		if( state )
		{
			(_teamOutline as UITexture).GetComponent<Animation>().Play();	
		}
		else
		{
			// Keeps the RGB values and sets only alpha to 0, making the outline invisible.
			_teamOutline.color = new Color( _teamOutline.color.r, _teamOutline.color.g, _teamOutline.color.b, 0 );
		}
	}
}
}
