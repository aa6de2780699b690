// Stand-in for NGUIText (NGUI, a Unity UI library): the text helper; only its alignment
// choices are used.
public static class NGUIText
{
	public enum Alignment
	{
		Automatic,
		Left,
		Center,
		Right,
		Justified,
	}
}
