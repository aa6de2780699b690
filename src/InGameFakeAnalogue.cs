using UnityEngine;

/// <summary>
/// On-screen analog stick of the in-game HUD. While it is pressed, the drag offset from where the
/// press started, divided by Radius and kept inside the unit circle, is fed every frame as the two
/// axis inputs named by InputXToFake and InputYToFake, as a pad's stick would feed them. Releasing
/// it recentres the stick.
/// </summary>
public class InGameFakeAnalogue : MonoBehaviour
{
	public Game.InputUtils.eInput InputXToFake = Game.InputUtils.eInput.AnalogHorizontal;
	public Game.InputUtils.eInput InputYToFake = Game.InputUtils.eInput.AnalogVertical;
	/// <summary>
	/// Drag distance, in the units of the drag deltas, that pushes the stick all the way.
	/// </summary>
	public float Radius = 100f;

	bool _pressed = false;
	Vector2 _offset = Vector2.zero;

	void OnPress(bool isPressed)
	{
		_pressed = isPressed;
		_offset = Vector2.zero;
	}

	void OnDrag(Vector2 delta)
	{
		if (!_pressed)
			return;
		_offset += delta / Radius;
		float length = _offset.magnitude;
		if (length > 1f)
			_offset = _offset / length;
	}

	void Update()
	{
		if (!_pressed)
			return;
		InputManagerAbstractionLayer.Instance.AddInput(Game.InputUtils.GetInputName(InputXToFake), _offset.x);
		InputManagerAbstractionLayer.Instance.AddInput(Game.InputUtils.GetInputName(InputYToFake), _offset.y);
	}
}
