/*
 * Blends the renderer's material toward targetMaterial and can swap its shader at the end. With
 * play off, it snaps to the target every frame. With play on, it waits waitTime, then blends a
 * little each frame.
 */
using UnityEngine;

public class RBI15LogoMaterialBlend : MonoBehaviour
{
	public float waitTime;

	public float materialBlendSpeed;

	public Material targetMaterial;

	public bool shaderSwitch;

	public Shader targetShader;

	public bool play;

	private float elapsedTime;

	private float startTime;

	private float totalInterp;

	private bool animate = true;

	private void Start()
	{
		this.startTime = Time.time;
	}

	private void Update()
	{
		if (this.play)
		{
			this.elapsedTime = Time.time - this.startTime;
			if (this.elapsedTime >= this.waitTime && this.animate)
			{
				float blendStep = Time.deltaTime * this.materialBlendSpeed;
				this.totalInterp += blendStep;
				// Each step starts from the already blended material, so the gap shrinks
				// geometrically: a step of 0.1 leaves 90% per frame. totalInterp reaching 1
				// therefore does not mean the target was matched exactly.
				base.GetComponent<Renderer>().material.Lerp(base.GetComponent<Renderer>().material, this.targetMaterial, blendStep);
				if (this.shaderSwitch && this.totalInterp >= 1f)
				{
					base.GetComponent<Renderer>().material.shader = this.targetShader;
					this.animate = false;
				}
			}
		}
		else
		{
			base.GetComponent<Renderer>().material.Lerp(base.GetComponent<Renderer>().material, this.targetMaterial, 1f);
			if (this.shaderSwitch)
			{
				base.GetComponent<Renderer>().material.shader = this.targetShader;
			}
			this.animate = false;
		}
	}
}
