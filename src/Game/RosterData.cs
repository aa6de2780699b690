using System;

namespace Game
{
	/// <summary>
	/// One row of the roster list screen: a saved roster's name, whether it is the active one and
	/// when it was saved. A plain string converts to a row with that name, as used for the
	/// "create new" entry.
	/// </summary>
	public class RosterData
	{
		public string RosterName { get; private set; }
		public bool CurrentRoster { get; private set; }
		public DateTime SaveDate { get; private set; }

		public RosterData(string rosterName, bool currentRoster)
		{
			RosterName = rosterName;
			CurrentRoster = currentRoster;
		}

		public RosterData(string rosterName, bool currentRoster, DateTime saveDate)
			: this(rosterName, currentRoster)
		{
			SaveDate = saveDate;
		}

		public static implicit operator RosterData(string rosterName)
		{
			return new RosterData(rosterName, false);
		}
	}
}
