namespace Game
{
	/// <summary>
	/// One throw (or pickoff) button of a control scheme: its input name, the base it throws to
	/// (ke_None when the stick chooses) and its state this frame, which the owning controller
	/// updates.
	/// </summary>
	public class ThrowControl
	{
		public ThrowControl(string inputStr, eThrowLocation location)
		{
			InputStr = inputStr;
			Location = location;
		}

		public string InputStr { get; private set; }

		public eThrowLocation Location { get; private set; }

		/// <summary>
		/// Held this frame.
		/// </summary>
		public bool GetButton { get; set; }

		/// <summary>
		/// Pressed this frame.
		/// </summary>
		public bool GetButtonDown { get; set; }

		/// <summary>
		/// Seconds the button has been held.
		/// </summary>
		public float PressTime { get; set; }
	}
}
