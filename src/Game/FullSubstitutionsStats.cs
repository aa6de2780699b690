/*
 * Gives read-only property access to a set of inspector-assigned batting and pitching stat labels,
 * so other code can fill or toggle them while the fields themselves cannot be replaced. Each
 * property returns its serialized reference directly, so a label left unassigned comes back as
 * null.
 */
using UnityEngine;

namespace Game
{
    public class FullSubstitutionsStats : MonoBehaviour
    {
        [SerializeField]
        private UILabel _gamesPlayed;

        /// <summary>
        /// Pitchers have their own games-played label, kept apart from the batter one above.
        /// </summary>
        [SerializeField]
        private UILabel _gamesPlayedPitcher;

        [SerializeField]
        private UILabel _atBats;

        [SerializeField]
        private UILabel _battingAverage;

        [SerializeField]
        private UILabel _homeRuns;

        [SerializeField]
        private UILabel _runsBattedIn;

        [SerializeField]
        private UILabel _stolenBases;

        /// <summary>
        /// Stamina here is a plain text label and has no bar alongside it.
        /// </summary>
        [SerializeField]
        private UILabel _stamina;

        [SerializeField]
        private UILabel _inningsPitched;

        [SerializeField]
        private UILabel _earnedRunAverage;

        [SerializeField]
        private UILabel _strikeOuts;

        [SerializeField]
        private UILabel _walksHitsInningsPitched;

        /// <summary>
        /// Each getter hands back the label object itself, so callers can change its text, colour
        /// or active state; only the field reference is protected.
        /// </summary>
        public UILabel GamesPlayed
        {
            get { return _gamesPlayed; }
        }
        public UILabel GamesPlayedPitcher
        {
            get { return _gamesPlayedPitcher; }
        }
        public UILabel AtBats
        {
            get { return _atBats; }
        }
        public UILabel BattingAverage
        {
            get { return _battingAverage; }
        }
        public UILabel HomeRuns
        {
            get { return _homeRuns; }
        }
        public UILabel RunsBattedIn
        {
            get { return _runsBattedIn; }
        }
        public UILabel StolenBases
        {
            get { return _stolenBases; }
        }
        public UILabel Stamina
        {
            get { return _stamina; }
        }
        public UILabel InningsPitched
        {
            get { return _inningsPitched; }
        }
        public UILabel EarnedRunAverage
        {
            get { return _earnedRunAverage; }
        }
        public UILabel StrikeOuts
        {
            get { return _strikeOuts; }
        }
        public UILabel WalksHitsInningsPitched
        {
            get { return _walksHitsInningsPitched; }
        }
    }
}
