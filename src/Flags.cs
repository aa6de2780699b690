using System;

/// <summary>
/// A set of numbered on/off flags: flag n is bit n, and the set grows to hold any flag number.
/// </summary>
public class Flags
{
	private uint[] _words = new uint[1];

	public void SetFlag(uint flag)
	{
		int word = (int)(flag / 32);
		if (word >= _words.Length)
		{
			Array.Resize(ref _words, word + 1);
		}
		_words[word] |= 1u << (int)(flag % 32);
	}

	public void SetFlag(int flag)
	{
		SetFlag((uint)flag);
	}

	public void ClearFlag(uint flag)
	{
		int word = (int)(flag / 32);
		if (word < _words.Length)
		{
			_words[word] &= ~(1u << (int)(flag % 32));
		}
	}

	public void ClearFlag(int flag)
	{
		ClearFlag((uint)flag);
	}

	public bool GetFlag(uint flag)
	{
		int word = (int)(flag / 32);
		return word < _words.Length && (_words[word] & (1u << (int)(flag % 32))) != 0;
	}

	public bool GetFlag(int flag)
	{
		return GetFlag((uint)flag);
	}

	/// <summary>
	/// Sets every flag that is set in the other set; the flags already set stay set.
	/// </summary>
	public void SetFlags(Flags other)
	{
		if (other._words.Length > _words.Length)
		{
			Array.Resize(ref _words, other._words.Length);
		}
		for (int i = 0; i < other._words.Length; i++)
		{
			_words[i] |= other._words[i];
		}
	}

	public void ClearAllFlags()
	{
		Array.Clear(_words, 0, _words.Length);
	}
}
