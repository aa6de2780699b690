/*
 * Keeps a roster version and a picture version as serialized fields of a Unity asset, both
 * starting at 0.
 */
using UnityEngine;

public class UpdatedRosterContext : ScriptableObject
{
	[SerializeField]
	private int 				_rosterVersion	= 0;

	[SerializeField]
	private int					_pictureVersion	= 0;

	public UpdatedRosterContext() {}

	public int RosterVersion
	{
		get { return _rosterVersion; }
		set { _rosterVersion = value; }
	}

	public int PictureVersion
	{
		get { return _pictureVersion; }
		set { _pictureVersion = value;  }
	}
}
