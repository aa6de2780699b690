/*
 * Holds three season schedules as a ScriptableObject asset, one list of GameSchedule entries for
 * each eSeasonType. GetLeagueSchedule picks the list for a season type and can create an empty one
 * on request. GenerateGameSchedule first writes the current year into each entry of the chosen
 * list. It then filters the list down to the games that one team plays, and can also keep all-star
 * games.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class CYVERASchedule : ScriptableObject
    {
        [SerializeField]
        private List<GameSchedule> _fullShedule;

        [SerializeField]
        private List<GameSchedule> _halfSchedule;

        [SerializeField]
        private List<GameSchedule> _shortSchedule;

        [SerializeField]
        private int _currentYear = 2017;

        public int CurrentYear
        {
            get { return _currentYear; }
            set { _currentYear = value; }
        }

        /// <summary>
        /// Runs at the start of GenerateGameSchedule, so the year set through CurrentYear is
        /// applied before the list is filtered.
        /// </summary>
        private void SetScheduleYear(eSeasonType seasonType)
        {
            var schedule = GetLeagueSchedule(seasonType);
            for (int i = 0, iMax = schedule.Count; i < iMax; i++)
            {
                var gameSchedule = schedule[i];
                gameSchedule.CurrentYear = _currentYear;
            }
        }

        /// <summary>
        /// Returns the stored list itself, so adding to it changes the asset. With creating true, a
        /// missing list is first made empty. An eSeasonType outside the three cases returns null.
        /// </summary>
        public List<GameSchedule> GetLeagueSchedule(eSeasonType seasonType, bool creating = false)
        {
            switch (seasonType)
            {
                case eSeasonType.Full:
                    if (creating && _fullShedule == null)
                        _fullShedule = new List<GameSchedule>();
                    return _fullShedule;
                case eSeasonType.Half:
                    if (creating && _halfSchedule == null)
                        _halfSchedule = new List<GameSchedule>();
                    return _halfSchedule;
                case eSeasonType.Short:
                    if (creating && _shortSchedule == null)
                        _shortSchedule = new List<GameSchedule>();
                    return _shortSchedule;
            }

            return null;
        }

        public List<GameSchedule> GenerateGameSchedule(eTeam team, eSeasonType seasonType, bool includeAllStarGame)
        {
            SetScheduleYear(seasonType);
            var regularSeasonSchedules = GetLeagueSchedule(seasonType);
            // The season length only sets the starting capacity, and the result can hold more or
            // fewer entries.
            var gameSchedule = new List<GameSchedule>(seasonType.GetLength());
            foreach (var singleGameSchedule in regularSeasonSchedules)
            {
                // A game is kept when the team plays at home or away, or when it is an all-star
                // game and includeAllStarGame is true.
                if ((includeAllStarGame && singleGameSchedule.IsAllStarGame) ||
                    singleGameSchedule.HomeTeam == team ||
                    singleGameSchedule.AwayTeam == team)
                    gameSchedule.Add(singleGameSchedule);
            }

            return gameSchedule;
        }
    }
}
