// Stand-in for UIDrawCall (NGUI, a Unity UI library): the batches of geometry that panels draw.
// Nothing is drawn, so there are never batches to release.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	/// <summary>Frees the batches no panel uses any more: there are none.</summary>
	public static void ReleaseInactive()
	{
	}
}
