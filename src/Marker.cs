/*
 * Draws a gizmo marker at the object's position in mo_Color, and in mo_ColorSelected while it is
 * selected, at size 0.5 with secondary lines.
 */
using UnityEngine;

public class Marker : MonoBehaviour 
{
    [SerializeField]
	private Color mo_Color = Color.red;
	[SerializeField]
	private Color mo_ColorSelected = Color.green;

	void OnDrawGizmos( )
	{
		DebugTools.DrawMarkerAtPosition( this.transform.position, this.mo_Color, 16383 );
	}

	void OnDrawGizmosSelected()
	{
		DebugTools.DrawMarkerAtPosition( this.transform.position, this.mo_ColorSelected, 16383 );
	}
}
