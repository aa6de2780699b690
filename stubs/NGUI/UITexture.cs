// Stand-in for UITexture (NGUI, a Unity UI library): an image widget showing a whole texture.
// Nothing is drawn; it keeps the texture and material, and takes the texture's size when made
// pixel perfect.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	[SerializeField] private Texture _mainTexture;
	[SerializeField] private Material _material;

	public Texture mainTexture
	{
		get { return _mainTexture; }
		set { _mainTexture = value; }
	}

	public Material material
	{
		get { return _material; }
		set { _material = value; }
	}

	/// <summary>Gives the widget the size of its texture, then snaps its position.</summary>
	public override void MakePixelPerfect()
	{
		if (_mainTexture != null && type == Type.Simple)
		{
			width = _mainTexture.width;
			height = _mainTexture.height;
		}
		base.MakePixelPerfect();
	}
}
