/*
 * Blits each rendered frame through the base class material and passes 1/Gamma to the shader as
 * _Gamma.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Gamma Correction")]
public class GammaCorrectionEffect : ImageEffectBase 
{
	public float Gamma;
	
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_Gamma", 1f / Gamma);
		Graphics.Blit (source, destination, material);
	}
}
