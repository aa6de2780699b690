// Stand-in for UISpriteData (NGUI, a Unity UI library): one sprite of an atlas, with its name
// and its size in pixels.
[System.Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}
