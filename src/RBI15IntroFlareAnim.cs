/*
 * After waitTime seconds, raises the object's LensFlare brightness by animSpeed per second with no
 * upper cap, and destroys the object once selfDestructTime has passed since Start.
 */
using System;
using UnityEngine;

public class RBI15IntroFlareAnim : MonoBehaviour
{
	public float waitTime;

	public float animSpeed;

	public float selfDestructTime;

	private float elapsedTime;

	private float startTime;

	private float value;

	private void Start()
	{
		this.startTime = Time.time;
		this.value = 0f;
	}

	private void Update()
	{
		this.elapsedTime = Time.time - this.startTime;
		if (this.elapsedTime >= this.waitTime)
		{
			this.value += Time.deltaTime * this.animSpeed;
			base.gameObject.GetComponent<LensFlare>().brightness = this.value;
		}
		if (this.elapsedTime >= this.selfDestructTime)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
