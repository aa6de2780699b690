/*
 * A ScriptableObject asset holding a serialized list of team colors, exposed through a read-write
 * property.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamColorsContext : ScriptableObject
{
	[SerializeField]
	private List<UITeamColor> _teamColors;
	
	public List<UITeamColor> TeamColors 
	{
		get { return _teamColors; }
		set { _teamColors = value; }
	}
}
