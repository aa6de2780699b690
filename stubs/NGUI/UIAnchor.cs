// Stand-in for UIAnchor (NGUI, a Unity UI library): keeps an object at a side of the screen as
// seen by a camera. Nothing is drawn; it holds the camera the game gives it.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}
