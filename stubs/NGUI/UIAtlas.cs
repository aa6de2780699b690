// Stand-in for UIAtlas (NGUI, a Unity UI library): a sheet of named sprites. Nothing is drawn;
// it holds the list of sprites (name and size) and finds one by name. A reference atlas points
// at a replacement atlas, which then answers for it.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] private List<UISpriteData> _sprites = new List<UISpriteData>();
	[SerializeField] private UIAtlas _replacement;

	/// <summary>The atlas this one stands for; null when it answers itself.</summary>
	public UIAtlas replacement
	{
		get { return _replacement; }
		set { _replacement = value != this ? value : null; }
	}

	/// <summary>The sprite of that name, or null when the atlas has none.</summary>
	public UISpriteData GetSprite(string spriteName)
	{
		if (_replacement != null) return _replacement.GetSprite(spriteName);
		if (string.IsNullOrEmpty(spriteName) || _sprites == null) return null;
		for (int i = 0; i < _sprites.Count; ++i)
		{
			if (_sprites[i] != null && _sprites[i].name == spriteName) return _sprites[i];
		}
		return null;
	}
}
