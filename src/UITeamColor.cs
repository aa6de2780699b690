/*
 * A serializable team color record holding an ID and five colors: primary, secondary and three
 * tints.
 */
using System;
using UnityEngine;

[Serializable]
public class UITeamColor
{
	/// <summary>
	/// The ID defaults to -1, and the constructor overwrites it with the value passed in.
	/// </summary>
	[SerializeField]
	private int _teamID = -1;
	
	/// <summary>
	/// Each color field defaults to opaque black.
	/// </summary>
	[SerializeField]
	private Color _primaryColorCode = new Color(0,0,0,1);
	
	[SerializeField]
	private Color _secondaryColorCode = new Color(0,0,0,1);
	
	[SerializeField]
	private Color _tint1ColorCode = new Color(0,0,0,1);
	
	[SerializeField]
	private Color _tint2ColorCode = new Color(0,0,0,1);
	
	[SerializeField]
	private Color _tint3ColorCode = new Color(0,0,0,1);
	
	/// <summary>
	/// The constructor sets only the ID, so all five colors keep their opaque black defaults.
	/// </summary>
	public UITeamColor(int id)
	{
		_teamID = id;
	}
	
	#region Properties
	
	/// <summary>
	/// Each property reads and writes its backing field directly, with no checks on the value.
	/// </summary>
	public int TeamID 
	{
		get { return _teamID; }
		set { _teamID = value; }
	}
	
	public Color PrimaryColor 
	{
		get { return _primaryColorCode; }
		set { _primaryColorCode = value; }
	}
	
	public Color SecondaryColor
	{
		get { return _secondaryColorCode; }
		set { _secondaryColorCode = value; }
	}
	
	public Color Tint1Color
	{
		get { return _tint1ColorCode; }
		set { _tint1ColorCode = value; }
	}
	
	public Color Tint2Color
	{
		get { return _tint2ColorCode; }
		set { _tint2ColorCode = value; }
	}
	
	public Color Tint3Color
	{
		get { return _tint3ColorCode; }
		set { _tint3ColorCode = value; }
	}
	#endregion
}
