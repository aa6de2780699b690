/*
 * Presents the home-run cutscene UI. SetHomeRunSequence instantiates the team prefab, fills the
 * before-and-after score labels for the side that scored and sets the logos; SetDistance later
 * fills in the batter name and the distance. Show subscribes to animation-finished events and
 * switches the camera mode, and Hide unsubscribes and destroys the prefab instance. Animation
 * callbacks drive the rest: RollText slides one label container and clears a previous score when
 * the slide ends, and Outro tells the ball game model the cutscene is over and dispatches
 * eHomeRunSequenceComplete.
 */
using UnityEngine;

namespace Game
{
    public class HomeRunSequenceView : UIScreenView
    {
        /// <summary>
        /// Found on uiObject in ResolveAssets and set to null in Destroy; almost every method here
        /// dereferences it.
        /// </summary>
        protected HomeRunSequenceVariables _menuVariables = null;

        private eTeam _homeRunTeam = eTeam.None;
        private eTeam _awayTeam = eTeam.None;
        private eTeam _homeTeam = eTeam.None;

        private HomeRunSequenceVariables.eHRSSide _sideScored = HomeRunSequenceVariables.eHRSSide.Away;
        private InningSide _inningSide = InningSide.Top;
        private int _runsScored = 0;

        /// <summary>
        /// Instance created in SetHomeRunSequence and destroyed in Hide.
        /// </summary>
        private GameObject _3dAnim = null;

        /// <summary>
        /// kLabelContainerDelta is the target y of the roll tween, and kLabelContainerRollDelay is
        /// its duration in seconds.
        /// </summary>
        private static readonly float kLabelContainerDelta = -100f;
        private static readonly float kLabelContainerRollDelay = .5f;
        public HomeRunSequenceView(UIScreenID uiScreenId, Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        public override void Show()
        {
            base.Show();

            _menuVariables.OnAnimationFinished += OnAnimationFinished;
            ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.HomeRunSequence, -1);

            OnEntered();            
            
            SetCommonBackgroundVisibility(false);
        }

        public override void Hide()
        {
            base.Hide();

            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            Object.Destroy(_3dAnim);

            OnLeft();
        }

        public override void Focus()
        {
            base.Focus();

            SetCommonBackgroundVisibility(false);
        }

        public override void Unfocus()
        {
            base.Unfocus();

            SetCommonBackgroundVisibility(true);
        }

        protected override void Init()
        {
            base.Init();
        }

        public override void Destroy()
        {
            _menuVariables = null;

            base.Destroy();
        }

        protected override void ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<HomeRunSequenceVariables>();
        }

        /// <summary>
        /// teams are indexed 0 away, 1 home, runs by TeamSide (0 home, 1 away); runsScored is
        /// subtracted to show the score before the home run.
        /// </summary>
        public void SetHomeRunSequence(eTeam teamScored, eTeam[] teams, int[] runs, int runsScored, GameObject animObj, InningSide iS)
        {
            _inningSide = iS;
            _awayTeam = teams[0];
            _homeTeam = teams[1];
            _homeRunTeam = teamScored;
            _runsScored = runsScored;
            _3dAnim = Object.Instantiate(animObj) as GameObject;

            // check if instantiated 3d object is on the expected layer
            int correctLayer = LayerMask.NameToLayer("UITeamSelectLeftLogo");

            // Puts the root object on the layer named UITeamSelectLeftLogo; only the root's layer
            // changes, not its children's.
            if (_3dAnim.layer != correctLayer)
            {
                Debug.Log("[*] Element: " + _3dAnim.name + " set to wrong layer (" + _3dAnim.layer + "), correcting to: " + correctLayer);
                _3dAnim.layer = correctLayer;
            }

            // The away side scored if the teams differ and the scorer is the away team, or if both
            // sides are the same team and it is the top of the inning. Example: after a two-run
            // homer the away total is 3 and home is 2, so the labels read previous 1 and 2, new
            // away 3, and the new home label is blank.
            if ((teamScored == _awayTeam && _awayTeam != _homeTeam) || (_awayTeam == _homeTeam && _inningSide == InningSide.Top))
            {

                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.PrevAwayScore].text = (runs[(int)TeamSide.Away] - _runsScored).ToString();
                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.PrevHomeScore].text = runs[(int)TeamSide.Home].ToString();
                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.NewAwayScore].text = runs[(int)TeamSide.Away].ToString();
                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.NewHomeScore].text = string.Empty;
            }
            else if ((teamScored == _homeTeam && _awayTeam != _homeTeam) || (_awayTeam == _homeTeam && _inningSide == InningSide.Bottom))
            {
                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.PrevAwayScore].text = runs[(int)TeamSide.Away].ToString();
                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.PrevHomeScore].text = (runs[(int)TeamSide.Home] - _runsScored).ToString();
                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.NewHomeScore].text = runs[(int)TeamSide.Home].ToString();
                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.NewAwayScore].text = string.Empty;
            }

            // Set default text to absolutely nothing
            _menuVariables.DistLabel.text = string.Empty;

            SetTeamTextures(teamScored);
        }

        public void SetDistance(int dist)
        {
            // The name comes from the current batter, so this must run while that batter is still
            // current.
            string nickname = ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry().PlayerData.FirstName + " " + ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry().PlayerData.LastName;
            // Uses NGUI colour codes: the uppercase name in one colour, then the distance with the
            // uppercase feet abbreviation in another, each closed by [-].
            _menuVariables.DistLabel.text = "[ffde00]" + nickname.ToUpper() + "[-]     [f4edc9]" + dist.ToString() + UILocalization.kFeetAbbreviation.ToUpper() + "[-]";
        }

        /// <summary>
        /// Only enables or disables the label component; its text is kept.
        /// </summary>
        public void ShowDistanceLabel(bool show)
        {
            _menuVariables.DistLabel.enabled = show;
        }

        /// <summary>
        /// Every logo slot gets the logo indexed by _homeRunTeam, which SetHomeRunSequence set from
        /// the same team just before this call.
        /// </summary>
        private void SetTeamTextures(eTeam teamScored)
        {
            for (int i = 0; i < _menuVariables.TeamTextures.Length; ++i)
            {
                 _menuVariables.TeamTextures[i].mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)_homeRunTeam];
            }
        }

        /// <summary>
        /// Sets the controller's Transition integer to the animation id. When no animator is
        /// assigned, the finish handler runs at once, so an Outro still completes the sequence.
        /// </summary>
        public void PlayAnim(HomeRunSequenceVariables.eAnimationControllers animationController, HomeRunSequenceVariables.eAnimationList animationType)
        {
            if (_menuVariables.HomeRunSequenceAnimators[(int)animationController] != null)
            {
                _menuVariables.HomeRunSequenceAnimators[(int)animationController].SetInteger("Transition", (int)animationType);
            }
            else
            {
                OnAnimationFinished(animationType);
            }
        }

        private void OnAnimationFinished(HomeRunSequenceVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case HomeRunSequenceVariables.eAnimationList.Intro:
                    {
                        break;
                    }

                case HomeRunSequenceVariables.eAnimationList.Outro:
                    {
                        // The model is told first, then the event that makes the component end the
                        // context is dispatched.
                        ManagerSingleton<BallGameModel>.Instance.HomeRunCutsceneFinished();
                        DispatchEvent(UIEventID.eHomeRunSequenceComplete, PrimaryDevice);
                        break;
                    }

                case HomeRunSequenceVariables.eAnimationList.RollText:
                    {
                        GameObject curObj = null;
                        EventDelegate.Callback TweenEvent = null;

                        // Uses the same side test as SetHomeRunSequence. When the away side
                        // scored, the Home container slides and the previous away score is cleared
                        // when the slide finishes; for the home side the roles swap.
                        if ((_homeRunTeam == _awayTeam && _awayTeam != _homeTeam) || (_awayTeam == _homeTeam && _inningSide == InningSide.Top))
                        {
                            curObj = _menuVariables.LabelContainers[(int)HomeRunSequenceVariables.eHRSSide.Home];
                            TweenEvent = delegate 
                            {
                                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.PrevAwayScore].text = string.Empty;
                            };
                        }
                        else if ((_homeRunTeam == _homeTeam && _awayTeam != _homeTeam) || (_awayTeam == _homeTeam && _inningSide == InningSide.Bottom))
                        {
                            curObj = _menuVariables.LabelContainers[(int)HomeRunSequenceVariables.eHRSSide.Away];
                            TweenEvent = delegate
                            {
                                _menuVariables.TeamScores[(int)HomeRunSequenceVariables.eHomeRunSequenceScores.PrevHomeScore].text = string.Empty;
                            };
                        }

                        // If neither side matched, nothing is tweened.
                        if (curObj != null && TweenEvent != null)
                        {
                            // The tween target keeps the container's current x and z and only
                            // changes y.
                            TweenPosition tp = TweenPosition.Begin(curObj, kLabelContainerRollDelay, new Vector3(curObj.transform.position.x, kLabelContainerDelta, curObj.transform.position.z));
                            // The true argument makes the callback one-shot, so it is removed
                            // after it fires once.
                            EventDelegate.Add(tp.onFinished, TweenEvent, true);
                        }
                        break;
                    }

            }
        }
    }
}
