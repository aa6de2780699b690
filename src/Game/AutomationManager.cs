using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// Knows the input events an automation script may drive (the names of the first
	/// controller's inputs, given by InputUtils) and makes sure the local devices are fed into
	/// the input layer that those events go through.
	/// </summary>
	public class AutomationManager
	{
		private static AutomationManager s_instance;

		private readonly List<string> _inputEvents = new List<string>();

		private AutomationManager()
		{
			InputDeviceFeeder.Ensure();
		}

		public static AutomationManager Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new AutomationManager();
				}
				return s_instance;
			}
		}

		/// <summary>
		/// Adds the names not known yet.
		/// </summary>
		public void AddInputEvents(string[] inputEvents)
		{
			for (int i = 0; i < inputEvents.Length; i++)
			{
				if (!_inputEvents.Contains(inputEvents[i]))
				{
					_inputEvents.Add(inputEvents[i]);
				}
			}
		}
	}
}
