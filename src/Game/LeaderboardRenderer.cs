/*
 * Renders one leaderboard row: rank, gamer tag, favourite team logo and stat labels 0 to 15, all
 * filled from LeaderboardData. SetData stores the data and fills the labels. For players with
 * fewer than ten wins plus losses, the rate stats become dashes, except on the local player's own
 * row, where they are recomputed through a PlayerStats record. Focus events from the shared focus
 * controller colour the whole row, while SetHighlightedColumnText marks a single column in white.
 * The two share isCurrentRowHighlighted and currentHighlightedColumnIndex, so row colouring skips
 * the highlighted column.
 */
using UnityEngine;
using Game;

namespace Game
{
    public class LeaderboardRenderer : UIRenderer<LeaderboardData>
    {

        [SerializeField]
        private UILabel _rank;

        [SerializeField]
        private UITexture _icon;

        [SerializeField]
        private UILabel _gamerTag;

        /// <summary>
        /// Indexed 0 to 15 in SetVisual, so the array needs at least sixteen labels; in the
        /// highlight methods, label i is column i + statStartColumn.
        /// </summary>
        [SerializeField]
        private UILabel[] _stat;

        /// <summary>
        /// Marks the local player's row: the tag is wrapped in bold markup, and low-sample stats
        /// are recomputed rather than dashed.
        /// </summary>
        [SerializeField]
        private bool _isYouStat = false;

        /// <summary>
        /// Column indices used by the highlight methods. Index 1 matches none of their checks, and
        /// the stat labels start at column 3.
        /// </summary>
        public static readonly int rankColumn = 0;
        public static readonly int gamerTagColumn = 2;
        public static readonly int statStartColumn = 3;


        public LeaderboardData Data { get; protected set; }

        bool isCurrentRowHighlighted = false;

        /// <summary>
        /// A value of -1 means no column is highlighted, since it matches none of the column
        /// checks.
        /// </summary>
        int currentHighlightedColumnIndex = -1;

        /// <summary>
        /// Text colour for cells that are neither in the focused row nor in the highlighted column.
        /// </summary>
        Color blueColor = new Color(0.0f, 0.05078125f, 0.25f);

        void Awake()
        {
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent += OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent += OnUnfocusEvent;
        }


        void OnDestroy()
        {
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent -= OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent -= OnUnfocusEvent;
        }


        public override void SetData(LeaderboardData obj)
        {
            Data = obj;
            SetVisual();
        }

        private void SetVisual()
        {
            _rank.text = Data.Rank.ToString();

            string gamerTag = Data.GamerTag;
            if (_isYouStat)
            {
                _gamerTag.text = "[b]" + gamerTag + "[/b]";
            }
            else
            {
                _gamerTag.text = gamerTag;
            }
            

            // None falls back to texture slot 0; any other team value indexes the logo array
            // directly.
            eTeam favTeam = (eTeam)Data.FavTeam;

            if (favTeam != eTeam.None)
            {
                _icon.mainTexture = UITextureManager.Instance.TeamLogoTextures[(int)favTeam];
            }
            else
            {
                _icon.mainTexture = UITextureManager.Instance.TeamLogoTextures[0];
            }

            _stat[0].text = Data.Wins.ToString();
            // The ".000" format drops the leading zero, so 0.5 shows as ".500".
            _stat[1].text = Data.WinPer.ToString(".000");
            _stat[2].text = Data.WinStreak.ToString();
            _stat[3].text = Data.Runs.ToString();
            _stat[4].text = Data.Hits.ToString();
            _stat[5].text = Data.Doubles.ToString();
            _stat[6].text = Data.Triples.ToString();
            _stat[7].text = Data.HomeRuns.ToString();
            _stat[8].text = Data.Walks.ToString();
            _stat[9].text = Data.StolenBases.ToString();
            _stat[10].text = Data.CaughtStealing.ToString();
            _stat[11].text = GetAverageToString(Data.AVG);

            // With no at-bats, slugging shows as "INF" and is not formatted.
            if (Data.AtBats == 0)
            {
                _stat[12].text = "INF";
            }
            else
            {
                _stat[12].text = GetAverageToString(Data.SluggingPer);
            }


            // A negative ERA shows as "0.00" and positive infinity as "INF"; otherwise it gets two
            // decimals, so 3.456 shows as "3.46".
            if (Data.ERA < 0.0)
            {
                _stat[13].text = "0.00";
            }
            else if(float.IsPositiveInfinity((float)Data.ERA))
            {
                _stat[13].text = "INF";
            }
            else
            {
                _stat[13].text = Data.ERA.ToString("0.00");
            }
            
            _stat[14].text = Data.Strikeouts.ToString();
            // WHIP uses the same infinity check, shown with two decimals otherwise.
            _stat[15].text = float.IsPositiveInfinity((float)Data.Whip) ? "INF" : Data.Whip.ToString("0.00");

            //show '--' instead of unreliable stats on players with too few games.
            if (Data.Wins + Data.Losses < 10)
            {
                // Other players get dashes for win percentage, AVG, SLG, ERA and WHIP. The local
                // row instead rebuilds a PlayerStats record from the raw counts and derives the
                // same stats from it.
                if (!_isYouStat)
                {
                    _stat[1].text = "--";
                    _stat[11].text = "--";
                    _stat[12].text = "--";
                    _stat[13].text = "--";
                    _stat[15].text = "--";
                } else
                {
                    // This record exists only to compute derived stats, and each count is cast to
                    // int before it is set.
                    PlayerStats _playerStats = new Game.PlayerStats();
                    _playerStats.InitRecord(5, 7.0f);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.Wins, PlayerStats.eStatUpdateMode.eNormal, (int)Data.Wins);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.Losses, PlayerStats.eStatUpdateMode.eNormal, (int)Data.Losses);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.Hits, PlayerStats.eStatUpdateMode.eNormal, (int)Data.Hits);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.Doubles, PlayerStats.eStatUpdateMode.eNormal, (int)Data.Doubles);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.Triples, PlayerStats.eStatUpdateMode.eNormal, (int)Data.Triples);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.HomeRuns, PlayerStats.eStatUpdateMode.eNormal, (int)Data.HomeRuns);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eNormal, (int)Data.AtBats);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.EarnedRuns, PlayerStats.eStatUpdateMode.eNormal, (int)Data.EarnedRuns);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eNormal, (int)Data.Outs);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.HitsAgainst, PlayerStats.eStatUpdateMode.eNormal, (int)Data.HitsAgainst);
                    _playerStats.SetPlayerStat(PlayerStats.eStats.WalksAgainst, PlayerStats.eStatUpdateMode.eNormal, (int)Data.WalksAgainst);

                    int totalWins = _playerStats.GetTotalStat(Game.PlayerStats.eStats.Wins);
                    int totalLosses = _playerStats.GetTotalStat(Game.PlayerStats.eStats.Losses);

                    // Example: 3 wins and 1 loss give 3 / 4 = 0.75, shown as ".750"; with no
                    // decisions the value is 0, which avoids dividing by zero.
                    _stat[1].text = (((totalWins + totalLosses) == 0 ? 0.0 : ((double)totalWins) / ((double)(totalWins + totalLosses)))).ToString(".000");
                    _stat[11].text = GetAverageToString(_playerStats.GetAVG());
                    if (_playerStats.GetTotalStat(PlayerStats.eStats.AtBats) == 0)
                    {
                        _stat[12].text = "INF";
                    }
                    else
                    {
                        _stat[12].text = GetAverageToString(_playerStats.GetSLG());
                    }
                    if (_playerStats.GetERA() < 0.0f)
                    {
                        _stat[13].text = "0.00";
                    }
                    else if (float.IsPositiveInfinity(_playerStats.GetERA()))
                    {
                        _stat[13].text = "INF";
                    }
                    else
                    {
                        _stat[13].text = _playerStats.GetERA().ToString("0.00");
                    }
                    _stat[15].text = float.IsPositiveInfinity(_playerStats.GetWHIP()) ? "INF" : _playerStats.GetWHIP().ToString("0.00");
                }
            }
        }

        /// <summary>
        /// Values within 0.0001 of 1 print as "1.00"; anything else uses ".000", so 0.25 shows as
        /// ".250".
        /// </summary>
        private string GetAverageToString(double value, bool isPitchingStat = false)
        {
            if (GameFramework.Math.Float.FloatExt.AreEqual((float)value, 1.00f, 0.0001f))
            {
                return "1.00";
            } 
            else
            {
                return value.ToString(".000");
            }
        }



        /// <summary>
        /// A focused row turns white, and the flag it sets tells SetHighlightedColumnText that the
        /// old column should stay white.
        /// </summary>
        void OnFocusEvent(GameObject go, GameFramework.Device device)
        {
            if(go == this.gameObject)
            {
                SetHightlightedRowText(Color.white);
                isCurrentRowHighlighted = true;
            }
        }

        void OnUnfocusEvent(GameObject go, GameFramework.Device device)
        {
            if (go == this.gameObject)
            {
                SetHightlightedRowText(blueColor);
                isCurrentRowHighlighted = false;
            }
        }

        /// <summary>
        /// Colours every cell except the one at currentHighlightedColumnIndex, so a highlighted
        /// column keeps its white while the rest of the row changes.
        /// </summary>
        public void SetHightlightedRowText(Color newColor)
        {
            if(currentHighlightedColumnIndex != rankColumn)
            {
                _rank.color = newColor;
            }

            if (currentHighlightedColumnIndex != gamerTagColumn)
            {
                _gamerTag.color = newColor;
            }

            for (int i = 0; i < _stat.Length; ++i)
            {
                if (currentHighlightedColumnIndex != (i + statStartColumn))
                {
                    _stat[i].color = newColor;
                }
            }
        }

        /// <summary>
        /// On an unfocused row, the previous column returns to blue before the new one turns white;
        /// on a focused row the old column is already white and stays that way. Example: moving
        /// from index 4 to 2 on an unfocused row resets _stat[1] to blue and turns the gamer tag
        /// white.
        /// </summary>
        public void SetHighlightedColumnText(int index)
        {
            if (!isCurrentRowHighlighted)
            {
                if (currentHighlightedColumnIndex == rankColumn)
                {
                    _rank.color = blueColor;
                }
                else if (currentHighlightedColumnIndex == gamerTagColumn)
                {
                    _gamerTag.color = blueColor;
                }
                else if (currentHighlightedColumnIndex > gamerTagColumn)
                {
                    _stat[(currentHighlightedColumnIndex - statStartColumn)].color = blueColor;
                }
            }

            if (index == rankColumn)
            {
                _rank.color = Color.white;
            }
            else if (index == gamerTagColumn)
            {
                _gamerTag.color = Color.white;
            }
            else if (index > gamerTagColumn)
            {
                _stat[(index - statStartColumn)].color = Color.white;
            }

            // Recorded so that the next call and SetHightlightedRowText know which cell to treat
            // specially.
            currentHighlightedColumnIndex = index;
        }

    }
}
