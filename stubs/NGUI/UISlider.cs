// Stand-in for UISlider (NGUI, a Unity UI library): a progress bar the user can drag; the value,
// steps and callbacks are the progress bar's. A touch that presses the slider's collider (UICamera
// sends OnPress and OnDrag to the object under the touch) moves the value to the touch's place
// along the collider's box, from the side where the bar fills from; onDragFinished runs on release.
using UnityEngine;

public class UISlider : UIProgressBar
{
	void OnPress(bool isPressed)
	{
		if (isPressed) ValueFromTouch();
		else if (onDragFinished != null) onDragFinished();
	}

	void OnDrag(Vector2 delta)
	{
		ValueFromTouch();
	}

	void ValueFromTouch()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		Camera cam = UICamera.currentCamera;
		if (box == null || cam == null || box.size.x <= 0f || box.size.y <= 0f) return;
		Vector3 local = transform.InverseTransformPoint(cam.ScreenToWorldPoint(UICamera.lastTouchPosition)) - box.center;
		float x = local.x / box.size.x + 0.5f, y = local.y / box.size.y + 0.5f;
		switch (fillDirection)
		{
			case FillDirection.LeftToRight: value = x; break;
			case FillDirection.RightToLeft: value = 1f - x; break;
			case FillDirection.BottomToTop: value = y; break;
			case FillDirection.TopToBottom: value = 1f - y; break;
		}
	}
}
