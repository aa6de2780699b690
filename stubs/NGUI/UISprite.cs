// Stand-in for UISprite (NGUI, a Unity UI library): an image widget showing one named sprite of
// an atlas. Nothing is drawn; it keeps the atlas and sprite name, and takes the sprite's size
// from the atlas when made pixel perfect.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	[SerializeField] private UIAtlas _atlas;
	[SerializeField] private string _spriteName;

	public UIAtlas atlas
	{
		get { return _atlas; }
		set { _atlas = value; }
	}

	public string spriteName
	{
		get { return _spriteName; }
		set { _spriteName = value; }
	}

	/// <summary>Gives the widget the size of its sprite in the atlas (when the atlas has it), then snaps its position.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData data = _atlas != null ? _atlas.GetSprite(_spriteName) : null;
		if (data != null && (type == Type.Simple || type == Type.Filled))
		{
			width = data.width;
			height = data.height;
		}
		base.MakePixelPerfect();
	}
}
