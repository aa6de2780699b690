// Stand-in for SpringPanel (NGUI, a Unity UI library): eases a panel to a target local position,
// each frame covering a share of the distance left that grows with the strength (real time, so
// it also runs while the game is paused). The panel's clip offset moves the other way so the
// clipped area stays put. On arrival it stops, calls onFinished, and tells the scroll view on the
// panel, if any, that it stopped moving.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;

	Vector3 _target;
	float _strength = 10f;

	/// <summary>Starts (or restarts) the spring of the object's panel towards the position.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp._target = pos;
		sp._strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float share = 1f - (float)System.Math.Exp(-_strength * Time.unscaledDeltaTime);
		Vector3 after = Vector3.Lerp(before, _target, share);
		bool arrived = (after - _target).sqrMagnitude < 0.0001f;
		if (arrived) after = _target;
		t.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 moved = after - before;
			panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
		}

		if (!arrived) return;
		enabled = false;
		if (onFinished != null) onFinished();
		UIScrollView scrollView = GetComponent<UIScrollView>();
		if (scrollView != null && scrollView.onStoppedMoving != null) scrollView.onStoppedMoving();
	}
}
