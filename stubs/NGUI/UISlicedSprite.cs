// Stand-in for UISlicedSprite (NGUI, a Unity UI library): a sprite drawn as nine slices that
// stretch with its size. Nothing is drawn.
public class UISlicedSprite : UISprite
{
	public override UIBasicSprite.Type type
	{
		get { return UIBasicSprite.Type.Sliced; }
	}
}
