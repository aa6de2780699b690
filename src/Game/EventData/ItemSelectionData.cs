namespace Game.EventData
{
	/// <summary>
	/// Payload of a UIEventID.eItemSelection event: the device that made the choice and the data
	/// item that was chosen.
	/// </summary>
	public class ItemSelectionData
	{
		public GameFramework.Device Device { get; private set; }
		public object Object { get; private set; }

		public ItemSelectionData(GameFramework.Device device, object obj)
		{
			Device = device;
			Object = obj;
		}
	}
}
