// Stand-in for UIAtlas (NGUI, a Unity UI library): a sheet of named sprites. Nothing is drawn;
// it holds the list of sprites (name and size) and finds one by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] private List<UISpriteData> _sprites = new List<UISpriteData>();

	/// <summary>The sprite of that name, or null when the atlas has none.</summary>
	public UISpriteData GetSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName) || _sprites == null) return null;
		for (int i = 0; i < _sprites.Count; ++i)
		{
			if (_sprites[i] != null && _sprites[i].name == spriteName) return _sprites[i];
		}
		return null;
	}
}
