/*
 * Exposes the badge's team picture and tinted bottom sprite so other scripts can set them.
 */
using UnityEngine;

public class PlayerInfoPanelBadgeVariables : MonoBehaviour
{
	[SerializeField] private UITexture _badgeTeamPicture= null;
	public UITexture BadgeTeamPicture
	{
		get { return _badgeTeamPicture; }
	}

	[SerializeField] private UISprite _badgeTintedBottom= null;
	public UISprite BadgeTintedBottom
	{
		get { return _badgeTintedBottom; }
	}
}
