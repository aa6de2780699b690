/*
 * Brightens one material of the renderer over time. Start sets its color from startValue, then
 * after waitTime each frame raises a shared value by animSpeed per second, clamped to the 0 to 0.8
 * range, with green and blue held below red by fixed offsets.
 */
using UnityEngine;

public class RBI15IntroMaterialAnim : MonoBehaviour
{
	public float waitTime;

	public float animSpeed;

	public int materialIndex;

	public float startValue;

	private float elapsedTime;

	private float startTime;

	private readonly float minValue;

	private readonly float greenOffset = 0.02f;

	private readonly float blueOffset = 0.078f;

	private readonly float maxValue = 0.8f;

	private float colorValue;

	private void Start()
	{
		this.startTime = Time.time;
		this.colorValue = this.startValue;
		// Start does not clamp, so a startValue above 0.8 shows until the first update after
		// waitTime.
		base.GetComponent<Renderer>().materials[this.materialIndex].color = new Color(this.colorValue, this.colorValue - this.greenOffset, this.colorValue - this.blueOffset, 1f);
	}

	private void Update()
	{
		this.elapsedTime = Time.time - this.startTime;
		if (this.elapsedTime >= this.waitTime)
		{
			this.colorValue += Time.deltaTime * this.animSpeed;
			// minValue keeps its default of 0, so the floor is black. For example, 0.5 gives the
			// color (0.5, 0.48, 0.422).
			this.colorValue = Mathf.Clamp(this.colorValue, this.minValue, this.maxValue);
			base.GetComponent<Renderer>().materials[this.materialIndex].color = new Color(this.colorValue, this.colorValue - this.greenOffset, this.colorValue - this.blueOffset, 1f);
		}
	}
}
