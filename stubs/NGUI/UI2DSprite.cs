// Stand-in for UI2DSprite (NGUI, a Unity UI library): an image widget showing an engine sprite.
// Nothing is drawn; the game only keeps a reference to it.
public class UI2DSprite : UIBasicSprite
{
}
