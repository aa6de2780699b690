using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameFramework.Math.Float;

namespace Game
{
	public partial class Season
	{
		#region Simulation methods

		/// <summary>
		/// Simulates the games of the league schedule day by day, from startDay to endDay, both
		/// included; the days are days of the year, and int.MaxValue runs to the end of the
		/// schedule. The user's games, the all-star game among them, are left for the user unless
		/// simulateUserGames is set. They then go through DoSimGame in schedule order, so each is
		/// the season's NextGame when its result is applied. Every day gives each team one day of
		/// stamina rest before its games are played.
		/// </summary>
		private IEnumerator SimulateUpTo(int startDay, int endDay, bool simulateUserGames)
		{
			// Building the user schedule stamps this season's year on the league schedule, so the
			// days of the year below are those of this season.
			_ = UserSchedule;

			List<GameSchedule> leagueSchedule = ManagerSingleton<SimulationDataManager>.Instance.CYVERASchedule.GetLeagueSchedule(SeasonType);

			// The games are grouped by day, each day keeping the order of the schedule.
			SortedDictionary<int, List<GameSchedule>> gamesByDay = new SortedDictionary<int, List<GameSchedule>>();
			for (int i = 0; i < leagueSchedule.Count; ++i)
			{
				GameSchedule game = leagueSchedule[i];
				int day = game.Date.DayOfYear;
				if (day < startDay || day > endDay)
					continue;
				if (!simulateUserGames && IsUserGame(game))
					continue;

				List<GameSchedule> dayGames;
				if (!gamesByDay.TryGetValue(day, out dayGames))
				{
					dayGames = new List<GameSchedule>();
					gamesByDay.Add(day, dayGames);
				}
				dayGames.Add(game);
			}

			int lastRestedDay = startDay - 1;
			foreach (KeyValuePair<int, List<GameSchedule>> dayGames in gamesByDay)
			{
				// The days since the last one rested, game-free days included.
				StaminaRollover(dayGames.Key - lastRestedDay);
				lastRestedDay = dayGames.Key;

				for (int i = 0; i < dayGames.Value.Count; ++i)
					DoSimGame(dayGames.Value[i]);

				yield return null;
			}

			// The days after the last simulated game up to endDay rest as well, so that the next
			// simulation, which starts on the day after endDay, does not skip them.
			if (endDay != int.MaxValue)
				StaminaRollover(endDay - lastRestedDay);
		}

		/// <summary>
		/// Gives every team's players numDays of stamina rest, each day restoring
		/// StaminaRegenPercent of the player's maximum stamina, at least StaminaRegenMin points,
		/// up to the maximum. As in the postseason, this applies only to the default roster size;
		/// a short roster has its stamina restored after each game.
		/// </summary>
		private void StaminaRollover(int numDays)
		{
			if (numDays <= 0 || RosterSize != GlobalData.kDefaultRosterSize)
				return;

			PitchConstants pitchConstants = ManagerSingleton<PitchCalculator>.Instance.PitchConstants;
			for (int team = 0; team < _teamPlayerStats.Length; ++team)
			{
				PlayerStats[] statRecords = _teamPlayerStats[team].PlayerStatRecords;
				for (int i = 0; i < statRecords.Length; ++i)
				{
					PlayerStats stats = statRecords[i];
					if (stats != null && !stats.SavedStamina.AreEqual(stats.MaxStamina, 0.0001f))
					{
						float regenRate = stats.MaxStamina * (pitchConstants.StaminaRegenPercent / 100.0f);
						if (regenRate < pitchConstants.StaminaRegenMin)
						{
							regenRate = pitchConstants.StaminaRegenMin;
						}

						stats.SavedStamina = Mathf.Min(stats.SavedStamina + regenRate * numDays, stats.MaxStamina);
					}
				}
			}
		}

		#endregion Simulation methods
	}
}
