using UnityEngine;

namespace Game
{
	/// <summary>
	/// A device's focus state as the focus controller holds it: focused object, navigation grid,
	/// device mapping and highlight sound. Saved when a screen loses focus and applied again when
	/// it gets it back.
	/// </summary>
	public class FocusData
	{
		public GameObject Focus { get; set; }
		public GameFramework.Device DeviceMapping { get; set; }
		public UISound.SoundEvent HighlightSound { get; set; }
		public UINavigation NavGroup { get; set; }
		public bool SyncSound { get; set; }
	}
}
