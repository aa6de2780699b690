/*
 * Turns off shadows for this camera's render alone: before the render it saves the quality shadow
 * distance and cascade count and sets both to zero, and after the render it restores them.
 */
using UnityEngine;

public class NoShadow : MonoBehaviour
{
	private float previousShadowDistance = 0;
	private int previousShadowCascades = 0;
	
	void OnPreRender()
	{
		// The values are saved on every render, so changes made elsewhere between renders are
		// kept.
		previousShadowDistance = QualitySettings.shadowDistance;
		previousShadowCascades = QualitySettings.shadowCascades;
		
		QualitySettings.shadowDistance = 0;
		QualitySettings.shadowCascades = 0;
	}
	
	void OnPostRender()
	{
		QualitySettings.shadowDistance = previousShadowDistance;
		QualitySettings.shadowCascades = previousShadowCascades;
	}
}
