using System.Collections.Generic;

/// <summary>
/// A set of numbered on/off flags. A flag is named by its number (usually an enum value cast to
/// an integer); every flag starts cleared.
/// </summary>
public class Flags
{
	private readonly HashSet<int> _setFlags = new HashSet<int>();

	public void SetFlag(int flag)
	{
		_setFlags.Add(flag);
	}

	public void SetFlag(uint flag)
	{
		SetFlag((int)flag);
	}

	public void ClearFlag(int flag)
	{
		_setFlags.Remove(flag);
	}

	public void ClearFlag(uint flag)
	{
		ClearFlag((int)flag);
	}

	public bool GetFlag(int flag)
	{
		return _setFlags.Contains(flag);
	}

	public bool GetFlag(uint flag)
	{
		return GetFlag((int)flag);
	}

	/// <summary>
	/// Also sets every flag that is set in other; flags already set stay set.
	/// </summary>
	public void SetFlags(Flags other)
	{
		_setFlags.UnionWith(other._setFlags);
	}

	public void ClearAllFlags()
	{
		_setFlags.Clear();
	}
}
