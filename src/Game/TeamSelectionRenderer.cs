/*
 * Renders one team entry from sprites: the background is tinted with the team color, the logo uses
 * the team's sprite name, and the lock is shown exactly when the team is locked. Each sprite is
 * optional and is skipped when missing, and a null logo name leaves the previous sprite in place.
 */
using UnityEngine;

namespace Game
{
public class TeamSelectionRenderer : UIRenderer< TeamData > 
{
	[SerializeField] private UISprite _backgroundTexture;
	[SerializeField] private UISprite _logo;
	[SerializeField] private UISprite _lock;
	
	public TeamData Data { get; protected set; }
	
	public UISprite BackgroundTexture{ get{ return _backgroundTexture; } }
	public UISprite Logo{ get{ return _logo; } }
	public UISprite Lock{ get{ return _lock; } }
	
	public override void SetData( TeamData obj )
	{
		Data = obj;
		SetVisual();
	}
	
	private void SetVisual()
	{
		if( BackgroundTexture != null )
		{
			BackgroundTexture.color = Data.TeamColor;
		}

		if( Data.TeamLogo != null && Logo != null )
		{
			Logo.spriteName = Data.TeamLogo;
		}

		if( Lock != null )
		{
			Lock.gameObject.SetActive( Data.IsLocked );
		}
	}
}
}
