namespace Game
{
	public class FielderEventList : Sellaria_EventList<FielderEventList.eEvents>
	{
		/// <summary>
		/// Event keys a fielder behavior tree can raise through the Sellaria_EventList base.
		/// </summary>
		public enum eEvents
		{
			CoverLocation,
			ThrowBall,
			Pitch
		}
	}
}
