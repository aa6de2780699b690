using UnityEngine;

/// <summary>
/// Feeds the local input devices into InputManagerAbstractionLayer: every frame, each input name
/// of each local controller that is held (a button) or off centre (an axis) is added to the layer
/// with its value. It sits on the layer's own object, after the layer, so the layer has aged the
/// last frame's inputs before this frame's are added. Nothing is fed while the layer's inputs are
/// disabled.
/// </summary>
public class InputDeviceFeeder : MonoBehaviour
{
	private static InputDeviceFeeder s_Instance;

	/// <summary>
	/// Creates the feeder on the layer's object the first time.
	/// </summary>
	public static InputDeviceFeeder Ensure()
	{
		if (s_Instance == null)
		{
			InputManagerAbstractionLayer layer = InputManagerAbstractionLayer.Instance;
			s_Instance = layer.gameObject.AddComponent<InputDeviceFeeder>();
			DontDestroyOnLoad(layer.gameObject);
		}
		return s_Instance;
	}

	private void Awake()
	{
		s_Instance = this;
	}

	private void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	private void Update()
	{
		InputManagerAbstractionLayer layer = InputManagerAbstractionLayer.Instance;
		if (!layer.InputsEnabled)
		{
			return;
		}

		Game.InputUtils.Initialize();
		System.Array inputs = System.Enum.GetValues(typeof(Game.InputUtils.eInput));
		for (int device = 0; device < (int)GameFramework.Device.LocalUserCount; device++)
		{
			foreach (Game.InputUtils.eInput input in inputs)
			{
				string inputName = Game.InputUtils.GetInputName(input, device);
				if (string.IsNullOrEmpty(inputName))
				{
					continue;
				}

				if (Input.GetButton(inputName))
				{
					layer.AddInput(inputName, 1.0f);
				}
				else
				{
					float value = Input.GetAxis(inputName);
					if (value != 0.0f)
					{
						layer.AddInput(inputName, value);
					}
				}
			}
		}
	}
}
