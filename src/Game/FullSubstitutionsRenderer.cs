/*
 * Renders one row of a substitutions list for a player, and drives that row's selection, focus and
 * highlight visuals. SetData stores the row data, fills the labels through SetVisual and then
 * applies the unselected colours. Focus and unfocus events from the shared focus controller
 * recolour the row and toggle its button callouts and background. Selecting a row shows a
 * highlight and a clip sprite, which one reused rotation tween keeps spinning. An animation event
 * reports a clip id through OnAnimationFinished, and for Swoosh this runs the callback stored by
 * PlaySelectedAnimation, so PlaySelectedAnimation must be called before that event fires.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
    public class FullSubstitutionsRenderer : UIRenderer<FullSubstitutionsData>
    {
        /// <summary>
        /// Indexes _buttonCalloutSprites; Count is the number of modes and sizes that array, and it
        /// is not a mode that gets shown.
        /// </summary>
        public enum eButtonMode
        {
            PlayerSwap,
            PositionSwap,
            PlayerInfo,
            Count
        }

        /// <summary>
        /// Ids arrive as plain ints from animation events in OnAnimationCallback, and the cast
        /// there relies on Swoosh being 0.
        /// </summary>
        public enum eAnimationList
        {
            Swoosh,
        }

        /// <summary>
        /// Starts as an empty delegate so raising it needs no null check; Awake adds
        /// OnRendererAnimationFinished as a listener.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = delegate { };

        /// <summary>
        /// One sprite per button mode, indexed by the enum value; SetButtonState leaves only the
        /// sprite at the chosen mode's index active.
        /// </summary>
        [SerializeField]
        private UISprite[] _buttonCalloutSprites = new UISprite[(int)eButtonMode.Count];

        [SerializeField]
        private UILabel _lineupNumber;

        [SerializeField]
        private UILabel _position;

        [SerializeField]
        private UILabel _handedness;

        [SerializeField]
        private UILabel _playerName;

        [SerializeField]
        UILabel _gamesPlayed;

        [SerializeField]
        UILabel _atBats;

        [SerializeField]
        UILabel _battingAverage;

        [SerializeField]
        UILabel _homeRuns;

        [SerializeField]
        UILabel _runsBattedIn;

        [SerializeField]
        UILabel _stolenBases;

        [SerializeField]
        UILabel _gamesPlayedPitcher;

        [SerializeField]
        UILabel _stamina;

        [SerializeField]
        UILabel _inningsPitched;

        [SerializeField]
        UILabel _earnedRunAverage;

        [SerializeField]
        UILabel _strikeOuts;

        [SerializeField]
        UILabel _walksHitsInningsPitched;

        [SerializeField]
        UISprite _selectedHighlight;

        [SerializeField]
        UISprite _switchClip;

        [SerializeField]
        UISprite _outOfPositionIcon;

        [SerializeField]
        GameObject _buttonCallouts;

        /// <summary>
        /// Indexed by the eBaseType value of Data.CurrentBase, so the base values shown must fall
        /// in 0 to 3; SetVisual hides all four before it shows one.
        /// </summary>
        [SerializeField]
        private GameObject[] _bases = new GameObject[4];

        /// <summary>
        /// Seconds for one pass of the switch clip rotation tween.
        /// </summary>
        [SerializeField]
        float _rotationTime = 1.5f;

        [SerializeField]
        RbiStatBar _staminaBar;

        [SerializeField]
        GameObject _staminaBarFill;

        [SerializeField]
        GameObject _staminaBarBG;

        [SerializeField]
        GameObject _background;

        [SerializeField]
        GameObject _baseIcons;

        [SerializeField]
        GameObject _baseBackingIcon;

        [SerializeField]
        GameObject _baseBackingIconHome;

        [SerializeField]
        Animator _entryAnimator;

        /// <summary>
        /// Awake sets this to give the row focus for the first input device; OnClick invokes it, so
        /// reassigning it changes what a click does.
        /// </summary>
        public Action OnClickCallback;

        /// <summary>
        /// Created on the first RotateSwitchClip call and reused after that; its finished handler
        /// restarts it, so the clip keeps turning.
        /// </summary>
        private TweenRotation _rotator;
        
        public FullSubstitutionsData Data { get; protected set; }

        /// <summary>
        /// Called by an animation event with an eAnimationList id. After notifying listeners it
        /// applies the fixed unfocused colour while showing the callouts and the background.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);

            SetHighlighted(new Color(0.8828125f, 0.8828125f, 0.8828125f), true);
        }


        void Awake()
        {
            // Subscribes to the shared focus controller; OnDestroy removes the same handlers so a
            // destroyed row is not called back.
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent += OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent += OnUnfocusEvent;

            OnAnimationFinished += OnRendererAnimationFinished;
            OnClickCallback = () =>
            {
               
                UIScreenViewMgr.Instance.FocusController.SetFocus(gameObject, GameFramework.Device.UnityInputDevice1, true, false);
            };
        }


        void OnDestroy()
        {
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent -= OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent -= OnUnfocusEvent;

            if (_rotator != null)
            {
                // Unhooks the restart handler so the tween's finished event no longer calls into
                // this renderer.
                EventDelegate.Remove(_rotator.onFinished, OnRotateSwitchClipFinished);
            }
        }

        /// <summary>
        /// Order matters here: Data is set before SetVisual reads it, and SetSelected then
        /// overrides the label colours and hides the selection highlight. Disabled data is turned
        /// gray either way.
        /// </summary>
        public override void SetData(FullSubstitutionsData obj)
        {
            Data = obj;
            SetVisual();
            SetSelected(Color.gray, false);
        }

        private void SetVisual()
        {

            // Used only to choose the position text; the stat layout below follows
            // Data.DisplayPitcherStats instead.
            bool IsPitcher = Data.Position == eRBITeamPosition.StartingPitcher || Data.Position == eRBITeamPosition.ReliefPitcher;
            // Example: lineup number 3 with display enabled gives "3. ", while a zero or negative
            // number gives empty text.
            if (Data.DisplayLineupNumber && Data.LineupNumber > 0)
            {
               
                _lineupNumber.text = Data.LineupNumber.ToString() + ". ";
                
            }
            else
            {
                _lineupNumber.text = string.Empty;
            }

            // A pinch hitter shows "PH" in place of the regular position text.
            if (Data.IsPinchHitter)
            {
                _position.text = "PH";
            }
            else
            {
                _position.text = Data.GetPositionText(IsPitcher);
            }

            _outOfPositionIcon.gameObject.SetActive(Data.IsOutOfPosition);
            _entryAnimator.SetBool("IsOOP", Data.IsOutOfPosition);
            _playerName.text = Data.PlayerName;

			// All batter labels and base icons are hidden first, so a reused row never keeps items
			// left over from its previous data.
			_gamesPlayed.gameObject.SetActive(false);
			_atBats.gameObject.SetActive(false);
            _battingAverage.gameObject.SetActive(false);
			_homeRuns.gameObject.SetActive(false);
			_runsBattedIn.gameObject.SetActive(false);
			_stolenBases.gameObject.SetActive(false);
            _baseIcons.SetActive(false);
            _baseBackingIcon.SetActive(false);
            _baseBackingIconHome.SetActive(false);

            for(int i = 0; i < 4; ++i)
            {
                _bases[i].SetActive(false);
            }

            bool isPitcher = Data.DisplayPitcherStats;

			if (!isPitcher)
            {
				_gamesPlayed.gameObject.SetActive(true);
				_gamesPlayed.text = Data.GamesPlayed.ToString();
            }
			if (!isPitcher)
            {
				_atBats.gameObject.SetActive(true);
                _atBats.text = Data.AtBats.ToString();
            }
			if (!isPitcher)
            {
                _battingAverage.gameObject.SetActive(true);
                _battingAverage.text = Data.Average;
            }
			if (!isPitcher)
            {
				_homeRuns.gameObject.SetActive(true);
                _homeRuns.text = Data.HomeRuns.ToString();
            }
			if (!isPitcher)
            {
				_runsBattedIn.gameObject.SetActive(true);
                _runsBattedIn.text = Data.RunsBattedIn.ToString();
            }
			if (!isPitcher)
            {
				_stolenBases.gameObject.SetActive(true);
                _stolenBases.text = Data.StolenBases.ToString();
            }

            if (!isPitcher)
            {
                _handedness.text = Data.Handedness.GetHandednessString();
            }

            // Home plate uses its own backing icon and any other base uses the shared one; the
            // base enum value then picks which base marker to show.
            if (!isPitcher && Data.CurrentBase != eBaseType.ke_None)
            {
                _baseIcons.SetActive(true);
                _entryAnimator.SetBool("IsOnBase", true);
                if (Data.CurrentBase == eBaseType.ke_HomePlate)
                {
                    _baseBackingIconHome.SetActive(true);
                }
                else
                {
                    _baseBackingIcon.SetActive(true);
                }

                _bases[(int)Data.CurrentBase].SetActive(true);
            }
            else
            {
                _entryAnimator.SetBool("IsOnBase", false);
            }


			_gamesPlayedPitcher.gameObject.SetActive(false);
			_stamina.gameObject.SetActive(false);
			_inningsPitched.gameObject.SetActive(false);
			_earnedRunAverage.gameObject.SetActive(false);
			_strikeOuts.gameObject.SetActive(false);
			_walksHitsInningsPitched.gameObject.SetActive(false);
			_staminaBar.gameObject.SetActive(false);


			if (isPitcher)
            {
				_gamesPlayedPitcher.gameObject.SetActive(true);
                _gamesPlayedPitcher.text = Data.GamesPlayedPitcher.ToString();

            }

            if (isPitcher)
            {
                _staminaBar.gameObject.SetActive(true);
                // The bar width scales with maximum stamina against a ceiling of 99, then is
                // truncated to whole pixels; for example, StaminaMax 99 gives the full BaseWidth.
                // The fill value is the current stamina as a share of that maximum.
                float staminaMaxPossible = 99f;
                float staminaTotalPercentage = Data.StaminaMax / staminaMaxPossible;
                float staminaBarWidth = _staminaBar.BaseWidth * staminaTotalPercentage;
                _staminaBar.SetWidth((int)staminaBarWidth);
                float staminaRemainingPercentage = (Data.StaminaMin / Data.StaminaMax);
                _staminaBar.StatProgressBar.value = staminaRemainingPercentage;

            }

			if (isPitcher)
            {
				_inningsPitched.gameObject.SetActive(true);
                _inningsPitched.text = Data.InningsPitched.ToString();
            }

			if (isPitcher)
            {
				_earnedRunAverage.gameObject.SetActive(true);
                _earnedRunAverage.text = Data.EarnedRunAverage.ToString();
            }
			if (isPitcher)
            {
				_strikeOuts.gameObject.SetActive(true);
                _strikeOuts.text = Data.StrikeOuts.ToString();
            }
			if (isPitcher)
            {
				_walksHitsInningsPitched.gameObject.SetActive(true);
                _walksHitsInningsPitched.text = Data.WalksHitsInningsPitched.ToString();
            }

            // Pitchers show their throwing side, whereas batters got their Handedness value
            // earlier in this method.
            if (isPitcher)
            {
                _handedness.text = Data.ThrowSide.GetHandednessString();
            }
        }

        /// <summary>
        /// Clears focus for the device and keeps the callback for the Swoosh event. It then
        /// restarts the legacy Animation component if the object has one; without that component
        /// the callback is stored but nothing here triggers it.
        /// </summary>
        public void PlaySelectedAnimation(UIRenderer<FullSubstitutionsData>.AnimationFinished animFinishedCallback, GameFramework.Device device)
        {
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(device);

            _animFinishedCallback = animFinishedCallback;

            if (this.gameObject.GetComponent<Animation>() != null)
            {
                this.gameObject.GetComponent<Animation>().Stop();
                this.gameObject.GetComponent<Animation>().Play();
            }
        }

        /// <summary>
        /// Applies one colour to every label and to the stamina fill. The stamina background is
        /// hidden only for black, which is the colour used for focused rows.
        /// </summary>
        void SetTextColor(Color newColor)
        {
            _lineupNumber.color = newColor;
            _position.color = newColor;
            _handedness.color = newColor;
            _playerName.color = newColor;
            _gamesPlayed.color = newColor;
            _gamesPlayedPitcher.color = newColor;
            _atBats.color = newColor;
            _battingAverage.color = newColor;
            _homeRuns.color = newColor;
            _runsBattedIn.color = newColor;
            _stolenBases.color = newColor;
            _inningsPitched.color = newColor;
            _earnedRunAverage.color = newColor;
            _strikeOuts.color = newColor;
            _walksHitsInningsPitched.color = newColor;

            _staminaBarFill.GetComponent<UISprite>().color = newColor;
            _staminaBarBG.gameObject.SetActive(newColor != Color.black);
        }

        /// <summary>
        /// A disabled row is forced to gray whatever colour is requested. Showing the highlight
        /// also starts the clip rotation, or restarts it if the tween already exists.
        /// </summary>
        public void SetSelected(Color newColor, bool showHighlight)
        {
            if (Data != null && !Data.Enabled)
            {
                newColor = Color.gray;
            }

            SetTextColor(newColor);

            _selectedHighlight.gameObject.SetActive(showHighlight);
            _switchClip.gameObject.SetActive(showHighlight);

            if (showHighlight)
            {
                RotateSwitchClip();
            }
        }

        /// <summary>
        /// Unlike SetSelected, this toggles the button callouts and the row background. It expects
        /// Data to be set, because it reads IsOutOfPosition at the end.
        /// </summary>
        public void SetHighlighted(Color newColor, bool showHighlight)
        {
            if (Data != null && !Data.Enabled)
            {
                newColor = Color.gray;
            }

            SetTextColor(newColor);

            _buttonCallouts.gameObject.SetActive(showHighlight);
            _background.SetActive(showHighlight);



            // Re-applies the out-of-position state so the icon and the animator flag stay in step
            // with Data after the highlight change.
            _outOfPositionIcon.gameObject.SetActive(Data.IsOutOfPosition);
            _entryAnimator.SetBool("IsOOP", Data.IsOutOfPosition);
        }

        /// <summary>
        /// Locking disables the BoxCollider so the row stops taking clicks; a row without a
        /// collider is unaffected.
        /// </summary>
        public void SetLocked(bool locked)
        {
            var boxCollider = GetComponent<BoxCollider>();
            if (boxCollider != null)
            {
                boxCollider.enabled = !locked;
            }
        }

        /// <summary>
        /// Applies the atlas to each callout slot up to the mode count, skipping empty slots.
        /// </summary>
        public void SetPlatformAtlas(UIAtlas atlas)
        {
            for (int i = 0; i < (int)FullSubstitutionsRenderer.eButtonMode.Count; ++i)
            {
                var button = _buttonCalloutSprites[i];
                if (button != null)
                {
                    button.atlas = atlas;
                }
            }
        }

        public void SetButtonState(eButtonMode buttonState)
        {
            // Bounded by both the enum count and the array length. Every non-null sprite is
            // switched, so only the one at the mode's index stays active.
            for(int i = 0; i < (int)eButtonMode.Count && i < _buttonCalloutSprites.Length; ++i)
            {
                var button = _buttonCalloutSprites[i];
                if (button != null)
                {
                    button.gameObject.SetActive((int)buttonState == i);
                }
            }
        }

        /// <summary>
        /// The first call builds a tween toward 359 degrees around Z and hooks the restart handler;
        /// later calls rewind and replay the existing tween.
        /// </summary>
        void RotateSwitchClip()
        {
            if (_rotator == null)
            {
                var euler = new Vector3(0, 0, 359);
                var rotation = Quaternion.Euler(euler);
                _rotator = TweenRotation.Begin(_switchClip.gameObject, _rotationTime, rotation);
                EventDelegate.Add(_rotator.onFinished, OnRotateSwitchClipFinished);
            }
            else
            {
                OnRotateSwitchClipFinished();
            }

        }

        /// <summary>
        /// Rewinds and plays the tween again, so each finished pass immediately starts the next.
        /// </summary>
        void OnRotateSwitchClipFinished()
        {
            _rotator.ResetToBeginning();
            _rotator.PlayForward();
        }



        /// <summary>
        /// These events fire for every focused object, so the row reacts only to its own
        /// GameObject; a focused row uses black text.
        /// </summary>
        void OnFocusEvent(GameObject go, GameFramework.Device device)
        {
            if(go == this.gameObject)
            {
                SetHighlighted(Color.black, true);
            }
        }

        /// <summary>
        /// Losing focus restores the fixed unfocused colour and hides the callouts and background.
        /// </summary>
        void OnUnfocusEvent(GameObject go, GameFramework.Device device)
        {
            if(go == this.gameObject)
            {
                SetHighlighted(new Color(0.8828125f, 0.8828125f, 0.8828125f), false);
            }
        }

        /// <summary>
        /// Only Swoosh leads on to the stored selection callback; any other id is ignored.
        /// </summary>
        void OnRendererAnimationFinished(eAnimationList clip)
        {
            switch (clip)
            {
                case eAnimationList.Swoosh:
                    _animFinishedCallback();
                    break;
            }
        }

        /// <summary>
        /// Forwards to OnClickCallback, which Awake assigns.
        /// </summary>
        public void OnClick()
        {
            OnClickCallback();
        }
    }
}
