/*
 * Renders one league-leaders table row from a PlayerStatData and keeps its text colours in step
 * with row focus and column focus. SetData stores the row, then SetVisual fills rank, team logo,
 * short position, abbreviated name and fifteen stat cells, reading the pitching or batting set
 * from the shared league-leaders view. Focus events from the screen focus controller turn the
 * whole row white or back to blueColor. SetHighlightedColumnText marks one column white, and
 * SetHightlightedRowText skips that column, so the column stays white when the row loses focus.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class LeagueLeadersRenderer : UIRenderer<PlayerStatData>
    {
        [SerializeField]
        private UILabel _rank;

        [SerializeField]
        private UITexture _teamIcon;

        [SerializeField]
        private UILabel _position;

        [SerializeField]
        private UILabel _playerName;

        /// <summary>
        /// Cell i shows the stat whose enum value is i and sits at table column i +
        /// statStartcolumn, so 15 cells cover columns 4 to 18.
        /// </summary>
        [SerializeField]
        private UILabel[] _stat = new UILabel[15];

        [SerializeField]
        private GameObject _highlight;

        /// <summary>
        /// Column indices used by SetHighlightedColumnText. No label branch handles column 1, so
        /// highlighting it recolours nothing.
        /// </summary>
        public static readonly int rankColumn = 0;
        public static readonly int positionColumn = 2;
        public static readonly int playerNameColumn = 3;
        public static readonly int statStartcolumn = 4;

        /// <summary>
        /// -1 means no column is highlighted; it matches none of the column branches.
        /// </summary>
        private int currentHighlightedColumnIndex = -1;
        /// <summary>
        /// True while the focus controller has this row focused. SetHighlightedColumnText uses it
        /// to decide whether the old column must be turned back to blueColor.
        /// </summary>
        private bool isCurrentRowHighlighted = false;

        private Color blueColor = new Color(0, 0.05078125f, 0.25f);

        public PlayerStatData Data
        {
            get;
            protected set;
        }

        void Awake()
        {
            // Handlers run for every focus change on any object and filter on this GameObject.
            // OnDestroy removes them so a destroyed row is not called back.
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent += this.OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent += this.OnUnfocusEvent;
        }

        void OnDestroy()
        {
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent -= this.OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent -= this.OnUnfocusEvent;
        }

        public override void SetData(PlayerStatData obj)
        {
            Data = obj;
            SetVisual();
        }

        private void SetVisual()
        {
            _rank.text = Data.RankNumber.ToString();
            CYVERATeamInfo tinfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(Data.PlayerTeam);
            // The team id, cast to int, indexes the logo texture array, so that array's order must
            // follow the id values.
            _teamIcon.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)tinfo.Id];

            _position.text = Data.Position.GetPositionShortName();
            // Builds the first initial, ". " and the last name. PlayerFirstName must be non-empty,
            // because [0] on an empty string throws.
            _playerName.text = Data.PlayerFirstName[0] + ". " + Data.PlayerLastName;

            for(int i = 0; i < _stat.Length; ++i)
            {
                // The view's mode is read on each pass. The loop index is cast to the stat enum,
                // so the enum order must match the order of the cells.
                if (UIScreenFactory.LeagueLeadersViewInstance.ShowPitchingStats)
                {
                    _stat[i].text = Data.GetPitchingStats((PlayerStatData.PitchingScreenStats)i);
                }
                else
                {
                    _stat[i].text = Data.GetBattingStats((PlayerStatData.BattingScreenStats)i);
                }
            }
        }

        public void SetHighlighted(bool isHighlighted)
        {
            _highlight.SetActive(isHighlighted);
        }

        public void OnClick()
        {
            // Turns the 1-based rank into the view's 0-based row index, e.g. rank 1 gives row 0.
            UIScreenFactory.LeagueLeadersViewInstance.SetPlayerStatsFocus(Data.RankNumber - 1);
        }

        private void OnFocusEvent(GameObject go, Device device)
        {
            if (go == this.gameObject)
            {
                SetHightlightedRowText(Color.white);
                isCurrentRowHighlighted = true;
            }
        }

        private void OnUnfocusEvent(GameObject go, Device device)
        {
            if (go == this.gameObject)
            {
                SetHightlightedRowText(blueColor);
                isCurrentRowHighlighted = false;
            }
        }

        //Change the color of all columns except the currently highlighted column
        public void SetHightlightedRowText(Color newColor)
        {
            // Example: with column 6 highlighted, _stat[2] is skipped and stays white when the row
            // is unfocused, while every other label takes blueColor.
            if (currentHighlightedColumnIndex != rankColumn)
            {
                _rank.color = newColor;
            }
            if (currentHighlightedColumnIndex != positionColumn)
            {
                _position.color = newColor;
            }
            if (currentHighlightedColumnIndex != playerNameColumn)
            {
                _playerName.color = newColor;
            }
            for (int i = 0; i < _stat.Length; ++i)
            {
                int statColumnIndex = i + statStartcolumn;
                if (currentHighlightedColumnIndex != statColumnIndex)
                {
                    _stat[i].color = newColor;
                }
            }
        }

        /// <summary>
        /// Moves the white column highlight to index. When the row itself is focused, the whole row
        /// is already white, so the old column is left as it is; the next unfocus recolours it,
        /// because by then it is no longer the current column.
        /// </summary>
        public void SetHighlightedColumnText(int index)
        {
            //First change back the color of the already highlighted column
            if (!isCurrentRowHighlighted)
            {
                if (currentHighlightedColumnIndex == rankColumn)
                {
                    _rank.color = blueColor;
                }
                else if (currentHighlightedColumnIndex == positionColumn)
                {
                    _position.color = blueColor;
                }
                else if (currentHighlightedColumnIndex == playerNameColumn)
                {
                    _playerName.color = blueColor;
                }
                else if (currentHighlightedColumnIndex > playerNameColumn)
                {
                    // Maps the table column back to a stat cell, e.g. column 6 gives _stat[2].
                    int i = currentHighlightedColumnIndex - statStartcolumn;
                    _stat[i].color = blueColor;
                }
            }

            //Highlight the new column
            if (index == rankColumn)
            {
                _rank.color = Color.white;
            }
            else if (index == positionColumn)
            {
                _position.color = Color.white;
            }
            else if (index == playerNameColumn)
            {
                _playerName.color = Color.white;
            }
            else if (index > playerNameColumn)
            {
                int i = index - statStartcolumn;
                _stat[i].color = Color.white;
            }

            // Stored for the next call, which restores this column, and for
            // SetHightlightedRowText, which skips it.
            currentHighlightedColumnIndex = index;
        }
    }
}
