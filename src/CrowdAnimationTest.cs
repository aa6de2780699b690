/*
 * Cycles one crowd material through three spritesheets in order: sit, then med, then cheer, then
 * back to sit. SwapMaps changes the main texture and puts the matching mask into "_TeamTex" at the
 * same time.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CrowdAnimationTest : MonoBehaviour {

	public Texture2D sitTexture;
	public Texture2D sitTextureMask;
	public Texture2D medTexture;
	public Texture2D medTextureMask;
	public Texture2D cheerTexture;
	public Texture2D cheerTextureMask;
	public Material crowdMaterial;

	// Use this for initialization
	protected void Start () {
		
	}

	/// <summary>
	/// Swaps the spritesheets and associated masks
	/// </summary>
	public void SwapMaps()
	{
		if (crowdMaterial.mainTexture == sitTexture) {
			crowdMaterial.mainTexture = medTexture;
			crowdMaterial.SetTexture("_TeamTex", medTextureMask);
		}else if (crowdMaterial.mainTexture == medTexture) {
			crowdMaterial.mainTexture = cheerTexture;
			crowdMaterial.SetTexture ("_TeamTex", cheerTextureMask);
		} else {
			crowdMaterial.mainTexture = sitTexture;
			crowdMaterial.SetTexture ("_TeamTex", sitTextureMask);
		}

	}
}
