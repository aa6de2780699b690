// Stand-in for UIRoot (NGUI, a Unity UI library): the top of the user-interface hierarchy,
// holding the height in virtual pixels that the screens are laid out for.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
