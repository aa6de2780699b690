/*
 * Turns a UI click or press into a focus change plus faked input, sent through
 * InputManagerAbstractionLayer. In press mode, activation repeats every frame while any key is
 * held and the pointer stays inside the object's screen rectangle. An optional sprite switches to
 * its clicked image for about 0.1 seconds. Hover also moves focus, but only while the cursor is
 * visible. Drags are passed on to another object.
 */
using UnityEngine;

public class SetInFocusAndActivate : MonoBehaviour
{
	private const float kClickTime = 0.1f;

	public GameObject TargetToSetInFocus = null;
	public bool SkipFocus = false;//means we don't need to set in focus
	public bool SkipHover = false;
	public UIFocusController.GenericInputs[] InputsToFake = new UIFocusController.GenericInputs[] { UIFocusController.GenericInputs.Select};
	public Game.InputUtils.eInput[] InputsNameToFake;
	/// <summary>
	/// This array runs in parallel with InputsToFake. Any input without a matching entry gets a
	/// power of 1.0.
	/// </summary>
	public float[] PowerForEnumInputs = new float[] {1.0f};
	public float[] PowerForNamedInputs;
	public bool IsOnPressInput = false;
	public GameObject DragInputFoward = null;//any drag this will get will be forwarded to this target
	public UISprite SpriteToUpdate = null;
	public string SpriteNormal;
	public string SpriteClicked;
	bool pressed = false;
	private float _clickedTimer = -1;

	public void OnDrag(Vector2 delta)
	{
		if(DragInputFoward != null)
			DragInputFoward.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}
	public void OnClick()
	{
		if(!IsOnPressInput)
			ActivateInput();
	}
	
	private void ActivateInput()
	{
		UIFocusImageButton button = GetComponent<UIFocusImageButton>();
		if(button != null && button.isEnabled == false)
			return;//deactivated

		// The sprite swap happens only when the sprite and both sprite names are set.
		// _clickedTimer is what later switches the sprite back.
		if(SpriteToUpdate != null && !string.IsNullOrEmpty(SpriteNormal) && !string.IsNullOrEmpty(SpriteClicked))
		{
			_clickedTimer = Time.time;
			SpriteToUpdate.spriteName = SpriteClicked;
		}

		// When no target is set, this object is used, and the assignment is kept for later
		// activations and hover.
		if(TargetToSetInFocus == null)
			TargetToSetInFocus = gameObject;
		if(!SkipFocus)
			Game.UIScreenViewMgr.Instance.FocusController.SetFocus(TargetToSetInFocus, GameFramework.Device.UnityInputDevice1);

		// For example, with InputsToFake holding Select and one other input, and
		// PowerForEnumInputs holding {1.0}, the second input also gets 1.0 by default.
		for(int i = 0; InputsToFake != null && i < InputsToFake.Length; i++)
			InputManagerAbstractionLayer.Instance.AddInput(Game.InputUtils.GetInputName(UIFocusController.InputNames[(uint)InputsToFake[i]]), PowerForEnumInputs.Length > i ? PowerForEnumInputs[i] : 1.0f);
		for(int i = 0; InputsNameToFake != null && i < InputsNameToFake.Length; i++)
			InputManagerAbstractionLayer.Instance.AddInput(Game.InputUtils.GetInputName(InputsNameToFake[i]), PowerForNamedInputs.Length > i ? PowerForNamedInputs[i] : 1.0f);
	}
	void OnPress(bool isPressed)
	{
		// The press message also arrives on release; only the press itself activates.
		if(IsOnPressInput && isPressed)
		{
			pressed = true;
			ActivateInput();
		}
	}

	public void Update()
	{
		// While pressed, any key is down and the pointer is inside the bounds, activation happens
		// again every frame. As soon as any of these fails, pressed is cleared and stays false
		// until the next press.
		if (pressed && InputManagerAbstractionLayer.Instance.anyKey && ToucheIsInBounds())
			ActivateInput();
		else
			pressed = false;

		// The normal sprite comes back on the first Update that is more than kClickTime after the
		// click.
		if(_clickedTimer > 0 && Time.time - _clickedTimer > kClickTime)
		{
			_clickedTimer = -1;
			SpriteToUpdate.spriteName = SpriteNormal;
		}
	}

	private bool ToucheIsInBounds()
	{
		// The collider's world-space min and max corners are projected through the NGUI camera
		// into a screen rectangle. Comparisons are strict, so points on the edge count as outside.
		// The mouse is checked first, then each touch.
		var bounds = GetComponent<Collider>().bounds;
		Vector3 lowerBounds = ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.GetComponent<Camera>().WorldToScreenPoint(bounds.min);
		Vector3 upperBounds = ManagerSingleton<SellariaUIManager>.Instance.NGUICamera.GetComponent<Camera>().WorldToScreenPoint(bounds.max);
		if(Input.mousePosition.x > lowerBounds.x && Input.mousePosition.x < upperBounds.x &&
		   Input.mousePosition.y > lowerBounds.y && Input.mousePosition.y < upperBounds.y)
		{
			return true;
		}
		foreach (Touch touch in Input.touches)
		{
			if(touch.position.x > lowerBounds.x && touch.position.x < upperBounds.x &&
			   touch.position.y > lowerBounds.y && touch.position.y < upperBounds.y)
			{
				return true;
			}
		}
		return false;
	}

	void OnHover(bool isOver) 
	{
		if(SkipHover)
			return;

		UIFocusImageButton button = GetComponent<UIFocusImageButton>();
		if(button != null && button.isEnabled == false)
			return;//deactivated

		// Only entering the object acts. Hover-out changes nothing, and nothing happens while the
		// cursor is hidden.
		if (isOver && Cursor.visible)
		{
			if(TargetToSetInFocus == null)
				TargetToSetInFocus = gameObject;

			if(!SkipFocus)
				Game.UIScreenViewMgr.Instance.FocusController.SetFocus(TargetToSetInFocus, GameFramework.Device.UnityInputDevice1);
		}
	}
}
