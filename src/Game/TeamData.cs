using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// One team entry of the team selection lists: the team, the texts and colour its renderer
	/// shows, the uniforms it can wear and whether the entry can be picked.
	/// </summary>
	public class TeamData
	{
		/// <summary>
		/// Position of the team in the source list the entry was built from.
		/// </summary>
		public int Id { get; private set; }
		public eTeam Team { get; private set; }
		public string TeamName { get; private set; }
		public string TeamCity { get; private set; }
		public Color TeamColor { get; private set; }

		/// <summary>
		/// Logo sprite or texture path of the team.
		/// </summary>
		public string TeamLogo { get; private set; }
		public List<UniformSelectionData> UniformsData { get; private set; }

		/// <summary>
		/// A locked team is shown with a lock and cannot be chosen (trial mode).
		/// </summary>
		public bool IsLocked { get; private set; }

		/// <summary>
		/// True for the "random team" entry, which shows no city.
		/// </summary>
		public bool IsRandom { get; set; }

		public bool IsAllStar { get { return Team.IsAllStar(); } }

		public TeamData(int index, eTeam team, CYVERATeamInfo teamInfo, string teamLogo, List<UniformSelectionData> uniformsData, bool isLocked)
		{
			Id = index;
			Team = team;
			TeamName = teamInfo.Name;
			TeamCity = teamInfo.City;
			TeamColor = teamInfo.Color;
			TeamLogo = teamLogo;
			UniformsData = uniformsData;
			IsLocked = isLocked;
		}
	}
}
