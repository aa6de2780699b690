/*
 * Renders one roster row from a RostersPlayerData and drives its unselected, highlighted and
 * selected looks. SetData stores the data, lets SetVisual hide every stat label and then show
 * either the pitcher set (with a stamina bar) or the batter set, and finishes in the unselected
 * look. Focus events from the screen focus controller switch between unselected and highlighted,
 * but only while the row is not selected. The selected look spins the switch clip with a looping
 * rotation tween. An animation event calls OnAnimationCallback, which raises OnAnimationFinished
 * so the stored callback runs for Swoosh, and then moves the row to the highlighted look.
 */
using GameFramework;
using System;
using UnityEngine;

namespace Game
{
    public class ManageRostersRenderer : UIRenderer<RostersPlayerData>
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never hits a null delegate.
        /// </summary>
        public event System.Action<eAnimationList> OnAnimationFinished = (a) => { };

        public RostersPlayerData Data
        {
            get;
            protected set;
        }

        #region Data
        [SerializeField]
        private UILabel _lineupNumber;

        [SerializeField]
        private UILabel _position;

        [SerializeField]
        private UILabel _handedness;

        [SerializeField]
        private UILabel _playerName;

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

        [SerializeField]
        private UISprite _selectedHighlight;
        
        [SerializeField]
        private GameObject _switchClip;

        [SerializeField]
        private UISprite _lineupSwapCallout;

        [SerializeField]
        private UISprite _fieldingSwapCallout;

        [SerializeField]
        private GameObject _background;

        [SerializeField]
        private RbiStatBar _staminaBar;

		[SerializeField]
        private GameObject _staminaBarFill;
			
		[SerializeField]
		private GameObject _staminaBarBG;

        [SerializeField]
        private UISprite _outOfPositionIcon;

        public System.Action OnClickCallback;

        /// <summary>
        /// Created on the first RotateSwitchClip call and reused afterwards.
        /// </summary>
        private TweenRotation _rotator;

        /// <summary>
        /// True only in the selected look; while it is set, focus and unfocus leave the visuals
        /// alone.
        /// </summary>
        private bool _selected;

        private bool _isFieldingSwap;

        #endregion
        public bool IsFieldingSwap
        {
            set { _isFieldingSwap = value; }
        }

        /// <summary>
        /// Receives the clip id as an int from an animation event and casts it to eAnimationList.
        /// Subscribers, including OnRendererAnimationFinished, run before the row switches to the
        /// highlighted look.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
            SetHighlighted();
        }

        void Awake()
        {
            SetPlatformAtlas(ManagerSingleton<PromptsManager>.Instance.PromptAtlas);
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent += this.OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent += this.OnUnfocusEvent;
            this.OnAnimationFinished += OnRendererAnimationFinished;
            // Default click action gives this row focus on the first Unity input device. The field
            // is public, so other code can replace it.
            OnClickCallback = () => { UIScreenViewMgr.Instance.FocusController.SetFocus(this.gameObject, Device.UnityInputDevice1, true, false); };
        }

		void OnDestroy()
		{
            UIScreenViewMgr.Instance.FocusController.OnFocusEvent -= this.OnFocusEvent;
            UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent -= this.OnUnfocusEvent;
            // The tween only exists if the row was ever selected, so its finish handler is removed
            // only then.
            if (_rotator != null)
            {
                EventDelegate.Remove(_rotator.onFinished, OnRotateSwitchClipFinished);         
            }
		}

        public enum eAnimationList
        {
            Swoosh
        }

        public override void SetData(RostersPlayerData obj)
        {
            Data = obj;
            SetVisual();
            SetUnselected();
        }

        private void SetVisual()
        {
            // Starting and relief pitchers get pitcher-style position text and, unless
            // ForceBatterDisplay is set, the pitcher stat set.
            bool forceTextPitcher = Data.Position == eRBITeamPosition.StartingPitcher || Data.Position == eRBITeamPosition.ReliefPitcher;
            string positionText = Data.GetPositionText(forceTextPitcher);

            // A positive lineup number shows as, e.g., "3. " followed by the position in its own
            // label. Otherwise the position text moves into the lineup label and the position
            // label is cleared.
            if (Data.LineupNumber > 0)
            {
                _lineupNumber.text = Data.LineupNumber.ToString() + ". ";
                _position.text = positionText;
            }
            else
            {
                _lineupNumber.text = positionText;
                _position.text = string.Empty;
            }

            _playerName.text = Data.PlayerName;

            // Everything is hidden first, so only the branch taken below decides what shows. An
            // EmptyStatsEntry row keeps just its lineup or position text and name.
            _gamesPlayed.gameObject.SetActive(false);
            _atBats.gameObject.SetActive(false);
            _battingAverage.gameObject.SetActive(false);
            _homeRuns.gameObject.SetActive(false);
            _runsBattedIn.gameObject.SetActive(false);
            _stolenBases.gameObject.SetActive(false);

            _gamesPlayedPitcher.gameObject.SetActive(false);
            _stamina.gameObject.SetActive(false);
            _inningsPitched.gameObject.SetActive(false); 
            _earnedRunAverage.gameObject.SetActive(false);
            _strikeOuts.gameObject.SetActive(false);
            _walksHitsInningsPitched.gameObject.SetActive(false);
            _staminaBar.gameObject.SetActive(false);
            _handedness.gameObject.SetActive(false);
            _outOfPositionIcon.gameObject.SetActive(false);

            if (!Data.EmptyStatsEntry)
            {
                // The stamina header label is never activated here; stamina is shown through
                // _staminaBar instead.
                if (forceTextPitcher && !Data.ForceBatterDisplay)
                {
                    _gamesPlayedPitcher.gameObject.SetActive(true);
                    _staminaBar.gameObject.SetActive(true);
                    _inningsPitched.gameObject.SetActive(true);                  
                    _earnedRunAverage.gameObject.SetActive(true);
                    _strikeOuts.gameObject.SetActive(true);
                    _walksHitsInningsPitched.gameObject.SetActive(true);
                    _handedness.gameObject.SetActive(true);

                    _gamesPlayedPitcher.text = Data.GamesPlayedPitcher.ToString();
                    
                    float maxStamina = 99;

                    // The bar's width scales with StaminaMax on a 0–99 scale, e.g. StaminaMax 66
                    // on a BaseWidth of 150 gives 0.667 × 150 = 100. The int cast truncates.
                    float staminaMaxPercentage = Data.StaminaMax / maxStamina;
                    float adjustedWidth = _staminaBar.BaseWidth * staminaMaxPercentage;
                    _staminaBar.SetWidth((int)adjustedWidth);

                    // Fill is StaminaMin as a fraction of StaminaMax, e.g. 33 / 66 = 0.5. Float
                    // division by a zero StaminaMax gives infinity or NaN instead of throwing.
                    float staminaPercentage = (float)Data.StaminaMin / (float)Data.StaminaMax;
                    _staminaBar.StatProgressBar.value = staminaPercentage; 

                    _inningsPitched.text = Data.InningsPitched;
                    _earnedRunAverage.text = Data.EarnedRunAverage;
                    _strikeOuts.text = Data.StrikeOuts.ToString();
                    _walksHitsInningsPitched.text = Data.WalksHitsInningsPitched;
                    _handedness.text = Data.ThrowSide.GetHandednessString();
                }
                else
                {
                    _gamesPlayed.gameObject.SetActive(true);
                    _atBats.gameObject.SetActive(true);
                    _battingAverage.gameObject.SetActive(true);
                    _homeRuns.gameObject.SetActive(true);
                    _runsBattedIn.gameObject.SetActive(true);
                    _stolenBases.gameObject.SetActive(true);
                    _handedness.gameObject.SetActive(true);
                    _outOfPositionIcon.gameObject.SetActive(Data.IsOutOfPosition);


                    _gamesPlayed.text = Data.GamesPlayed.ToString();
                    _atBats.text = Data.AtBats.ToString();
                    _battingAverage.text = Data.Average;
                    _homeRuns.text = Data.HomeRuns.ToString();
                    _runsBattedIn.text = Data.RunsBattedIn.ToString();
                    _stolenBases.text = Data.StolenBases.ToString();
                    _handedness.text = Data.Handedness.GetHandednessString();
                }
            }
        }

        public void PlaySelectedAnimation(AnimationFinished animFinishedCallback, Device device)
        {
            
            // Resets the focus group for the device before the animation plays. The callback is
            // kept until the Swoosh animation event fires.
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(device);
            _animFinishedCallback = animFinishedCallback;
            // Stop then Play restarts the default clip from its start, even if it is already
            // running. Rows without an Animation component never call the stored callback.
            if(this.gameObject.GetComponent<Animation>() != null)
            {
                this.gameObject.GetComponent<Animation>().Stop();
                this.gameObject.GetComponent<Animation>().Play();
            }

        }

        private void SetTextColor(Color newColor)
        {
            _lineupNumber.color = newColor;
            _position.color = newColor;
            _handedness.color = newColor;
            _playerName.color = newColor;
            _gamesPlayed.color = newColor;
            _atBats.color = newColor;
            _battingAverage.color = newColor;
            _homeRuns.color = newColor;
            _runsBattedIn.color = newColor;
            _stolenBases.color = newColor;
            _gamesPlayedPitcher.color = newColor;
            _stamina.color = newColor;
            _inningsPitched.color = newColor;
            _earnedRunAverage.color = newColor;
            _strikeOuts.color = newColor;
            _walksHitsInningsPitched.color = newColor;
        }

        public void SetUnselected()
        {
            // Runs after SetVisual in SetData, so the out-of-position icon state set at the end of
            // this method replaces the one SetVisual chose.
            SetTextColor(new Color(225f / 255f, 225f / 255f, 225f / 255f));
            _selectedHighlight.gameObject.SetActive(false);
            _switchClip.SetActive(false);
            _lineupNumber.gameObject.SetActive(true);
            _lineupSwapCallout.gameObject.SetActive(false);
            _fieldingSwapCallout.gameObject.SetActive(false);            
            _background.SetActive(false);
            _selected = false;
			_staminaBarFill.GetComponent<UISprite>().color = new Color(225f / 255f, 225f / 255f, 225f / 255f);
			_staminaBarBG.gameObject.SetActive(true);
            _outOfPositionIcon.gameObject.SetActive(Data.IsOutOfPosition);
        }

        public void SetSelected()
        {
            SetTextColor(Color.black);
            _lineupNumber.gameObject.SetActive(true);
            _selectedHighlight.gameObject.SetActive(true);
            _switchClip.SetActive(true);
            _lineupNumber.gameObject.SetActive(false);
            _lineupSwapCallout.gameObject.SetActive(false);
            _fieldingSwapCallout.gameObject.SetActive(false);            
            _background.SetActive(false);
            // Starts or restarts the looping spin of the switch clip shown just above.
            RotateSwitchClip();
            _selected = true;
			_staminaBarFill.GetComponent<UISprite>().color = new Color(0, (161f/255f), 225f / 255f);
			_staminaBarBG.gameObject.SetActive(false);
        }

        public void SetLocked(bool locked)
        {
            Color color = Color.gray;
            // Locked rows get gray text; unlocked rows get the same light text as SetUnselected.
            // The collider is disabled while locked, so the row stops receiving clicks.
            if(!locked)
                color = new Color(225f / 255f, 225f / 255f, 225f / 255f, 1f);
            SetTextColor(color);

            BoxCollider bc = this.GetComponent<BoxCollider>();
            if(bc != null)
                bc.enabled = !locked;
        }

        public void SetHighlighted()
        {
            SetTextColor(Color.black);
            _lineupNumber.gameObject.SetActive(true);
            _selectedHighlight.gameObject.SetActive(true);
            _switchClip.SetActive(false);
            // Exactly one swap callout shows, chosen by the last value given to IsFieldingSwap.
            _lineupSwapCallout.gameObject.SetActive(!(_isFieldingSwap));
            _fieldingSwapCallout.gameObject.SetActive(_isFieldingSwap);
            _background.SetActive(true);
            // Clears selection, so a later unfocus returns the row to the unselected look.
            _selected = false;
            _staminaBarFill.GetComponent<UISprite>().color = new Color(0, 0, 0);
            _staminaBarBG.gameObject.SetActive(false);
        }

        public void SetPlatformAtlas(UIAtlas atlas)
        {
            _lineupSwapCallout.atlas = atlas;
            _fieldingSwapCallout.atlas = atlas;
        }

        private void RotateSwitchClip()
        {
            // The first call tweens the clip to 359° about Z over 1.5 seconds and hooks its finish
            // event to restart it, so the spin loops. Later calls restart that same tween.
            if (_rotator == null)
            {
                var target = new Vector3(0f, 0f, 359f);
                var rot = Quaternion.Euler(target);
                _rotator = TweenRotation.Begin(_switchClip, 1.5f, rot);
                EventDelegate.Add(_rotator.onFinished, OnRotateSwitchClipFinished);
            }
            else
            {
                OnRotateSwitchClipFinished();
            }
        }

        /// <summary>
        /// Rewinds and replays the tween; because it is also the tween's finish handler, each
        /// finished turn starts the next one.
        /// </summary>
        private void OnRotateSwitchClipFinished()
        {
            _rotator.ResetToBeginning();
            _rotator.PlayForward();
        }

        private void OnFocusEvent(GameObject go, Device device)
        {
            if (go == this.gameObject)
            {
                // A selected row keeps its selected look when focus arrives or leaves.
                if (!_selected)
                {
                    SetHighlighted();
                }
            }
        }

        private void OnUnfocusEvent(GameObject go, Device device)
        {
            if (go == this.gameObject)
            {
                if (!_selected)
                {
                    SetUnselected();
                }
            }
        }

        private void OnRendererAnimationFinished(eAnimationList clip)
        {
            switch (clip)
            {
                case eAnimationList.Swoosh:
                    // Invokes the callback stored by PlaySelectedAnimation. A Swoosh event before
                    // any PlaySelectedAnimation call has no callback to run.
                    _animFinishedCallback();
                    break;
            }
        }

        public void OnClick()
        {
            // Runs whatever OnClickCallback holds, by default the focus action set in Awake.
            OnClickCallback();
        }
    }
}
