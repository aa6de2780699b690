/*
 * Sets the roster screen's stat column headers and switches between the pitcher and batter header
 * sets. Awake fills every header label with its localized title, and both games-played headers get
 * the same title. SetPitcherOrBatterMode then activates one set and deactivates the other, so
 * exactly one of the two sets is visible at a time.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class ManageRosterStats : MonoBehaviour
    {
        [SerializeField]
        private UILabel _gamesPlayed;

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

        [SerializeField]
        private UILabel _gamesPlayedPitcher;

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

        void Awake()
        {
            _gamesPlayed.text = UILocalization.kChoosePitcherGamesPlayedTitle;
            _atBats.text = UILocalization.kPlayerStatsAtBats;
            _battingAverage.text = UILocalization.kPlayerStatsBattingAvg;
            _homeRuns.text = UILocalization.kPlayerStatsHomeRuns;
            _runsBattedIn.text = UILocalization.kPlayerStatsRunsBattedIn;
            _stolenBases.text = UILocalization.kPlayerStatsStolenBases;
            _gamesPlayedPitcher.text = UILocalization.kChoosePitcherGamesPlayedTitle;
            _stamina.text = UILocalization.kChoosePitcherStaminaTitle;
            _inningsPitched.text = UILocalization.kChoosePitcherInningsPitchedTitle;
            _earnedRunAverage.text = UILocalization.kChoosePitcherEarnedRunsAverageTitle;
            _strikeOuts.text = UILocalization.kChooseStrikesOutTitle;
            _walksHitsInningsPitched.text = UILocalization.kChooseWHIPTitle;
        }
        
        /// <summary>
        /// Each batter header gets !isPitcherMode and each pitcher header gets isPitcherMode.
        /// Passing true shows stamina, innings pitched, ERA, strikeouts, WHIP and pitcher games
        /// played, and hides the batting headers.
        /// </summary>
        public void SetPitcherOrBatterMode(bool isPitcherMode)
        {
            _atBats.gameObject.SetActive(!isPitcherMode);
            _battingAverage.gameObject.SetActive(!isPitcherMode);
            _homeRuns.gameObject.SetActive(!isPitcherMode);
            _runsBattedIn.gameObject.SetActive(!isPitcherMode);
            _stolenBases.gameObject.SetActive(!isPitcherMode);
            _gamesPlayed.gameObject.SetActive(!isPitcherMode);

            _stamina.gameObject.SetActive(isPitcherMode);
            _inningsPitched.gameObject.SetActive(isPitcherMode);
            _earnedRunAverage.gameObject.SetActive(isPitcherMode);
            _strikeOuts.gameObject.SetActive(isPitcherMode);
            _walksHitsInningsPitched.gameObject.SetActive(isPitcherMode);
            _gamesPlayedPitcher.gameObject.SetActive(isPitcherMode);
        }
    }
}
