// Stand-in for UIBasicSprite (NGUI, a Unity UI library): the base of the image widgets, with
// the way the image fills its rectangle. Nothing is drawn.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced,
	}

	[SerializeField] private Type _type = Type.Simple;

	public virtual Type type
	{
		get { return _type; }
		set { _type = value; }
	}
}
