// Stand-in for TweenRotation (NGUI, a Unity UI library): tweens the local rotation of its object
// from the angles 'from' to the angles 'to', each angle moving on its own (so 0 to 359 degrees is
// nearly a full turn).
using UnityEngine;

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	Quaternion value
	{
		get { return transform.localRotation; }
		set { transform.localRotation = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Quaternion.Euler(from * (1f - factor) + to * factor);
	}

	/// <summary>Tweens the object from its rotation to the given one over the duration (at once when it is 0).</summary>
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		if (duration <= 0f) comp.Sample(1f, true);
		return comp;
	}
}
