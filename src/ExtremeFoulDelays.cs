/*
 * Holds three inspector-set float delays, with ResetPlayDelay defaulting to 1.0.
 */
using UnityEngine;

public class ExtremeFoulDelays : MonoBehaviour {
	public float FoulTextDelay;
	public float RunAfterFoulDelay;
	public float ResetPlayDelay = 1.0f;
}
