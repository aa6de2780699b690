/*
 * Draws the postseason bracket screen and runs its enter and exit flow. PostSeasonVariables is the
 * scene component that holds every widget reference and turns animation callbacks into the
 * OnAnimationFinished event. PostSeasonView finds it in ResolveAssets and reads it everywhere
 * else, so ResolveAssets must run before Show or DrawMatchUp. DrawMatchUp walks the Postseason's
 * series from wild card up to the World Series, fills each bracket slot and the World Series
 * panel, then plays the Intro clip. Hide plays the Outro clip, and the real hide and OnLeft wait
 * for that clip's callback unless _forceContextEnd asks for an immediate exit.
 */
using System;
using GameFramework;
using GFContextLib;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Scene component that holds the bracket widgets: two slot objects per series for each league,
    /// the World Series labels, an AL and an NL finalist panel, and the Animator whose clips the
    /// view plays.
    /// </summary>
    public class PostSeasonVariables: MonoBehaviour
    {
        public UILabel                  Title;
        public GameObject               AWCTeam1;
        public GameObject               AWCTeam2;
        public GameObject               ALDS1Team1;
        public GameObject               ALDS1Team2;
        public GameObject               ALDS2Team1;
        public GameObject               ALDS2Team2;
        public GameObject               ALCSTeam1;
        public GameObject               ALCSTeam2;
        public GameObject               NWCTeam1;
        public GameObject               NWCTeam2;
        public GameObject               NLDS1Team1;
        public GameObject               NLDS1Team2;
        public GameObject               NLDS2Team1;
        public GameObject               NLDS2Team2;
        public GameObject               NLCSTeam1;
        public GameObject               NLCSTeam2;

        public UILabel                  WorldSeriesGameNumber;
        public UILabel                  WSTeamName1;
        public UILabel                  WSTeamName2;
        public UILabel                  WSTeamScore1;
        public UILabel                  WSTeamScore2;

        public GameObject               VSEmpty;
        public GameObject               VS;

        public GameObject               ALTeam;
        public GameObject               ALNoTeam;
        public GameObject               ALWinIcon;
        public UITexture                ALTeamIcon;
        public UISprite                 ALTeamColor;
        public UILabel                  ALTeamCity;
        public UILabel                  ALTeamName;

        public GameObject               NLTeam;
        public GameObject               NLNoTeam;
        public GameObject               NLWinIcon;
        public UITexture                NLTeamIcon;
        public UISprite                 NLTeamColor;
        public UILabel                  NLTeamCity;
        public UILabel                  NLTeamName;

        [SerializeField] private Animator   _animationController;

        /// <summary>
        /// Members are matched by number to the int given to OnAnimationCallback, so reordering
        /// Idle, Intro and Outro changes which clip an incoming id names.
        /// </summary>
        public enum             eAnimationList
        {
            Idle,
            Intro,
            Outro
        };

        /// <summary>
        /// Starts with an empty delegate so raising it with no subscribers does not throw.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = delegate { };
        public Animator                     AnimationController { get { return _animationController; } }

        /// <summary>
        /// Casts the raw id to eAnimationList and raises OnAnimationFinished; an id outside 0 to 2
        /// becomes an unnamed enum value, which the view's switch ignores.
        /// </summary>
        public void             OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }

        void                    Awake()
        {

        }     
    }

    public class PostSeasonView : UIScreenView
    {
        /// <summary>
        /// Set in ResolveAssets and cleared in Destroy; the other members read it without a null
        /// check.
        /// </summary>
        protected PostSeasonVariables    _menuVariables;
        /// <summary>
        /// When true, Hide ends the screen at once instead of waiting for the Outro clip to finish.
        /// </summary>
        protected bool                   _forceContextEnd;

        public PostSeasonView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
        {
        }

        /// <summary>
        /// Looks up the variables component on the instantiated prefab and sets the localized
        /// title; later calls depend on this having run.
        /// </summary>
        protected override void                 ResolveAssets()
        {
            _menuVariables = uiObject.GetComponent<PostSeasonVariables>();
            _menuVariables.Title.text = UILocalization.kPostSeasonTitle;
            Transform frontPanel = uiObject.transform.FindChild("PostSeasonFrontPanel");            
        }

        /// <summary>
        /// Subscribes to the 3D scene and bracket animation events, activates focus and adds input
        /// listeners. Hide undoes each of these except the animation subscription, which is removed
        /// when the Outro clip reports back.
        /// </summary>
        public override void     Show()
        {
            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished += On3dSceneAnimationFinished;
            base.Show();
            SetCommonBackgroundVisibility(true);
            OnEntered();
            UIScreenViewMgr.Instance.FocusController.Activate();

            _menuVariables.OnAnimationFinished += OnAnimationFinished;                                    
            AddInputBackListener(OnBackInput);
            AddInputGenericListener(OnGenericInput);
        }

        public override void     Hide()
        {
            RemoveInputBackListener();
            RemoveInputGenericListener();
            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;
            UIScreenViewMgr.Instance.FocusController.Deactivate();
            ManagerSingleton<PromptsManager>.Instance.Clear();
            
            // Normal exit: base.Hide and OnLeft run later from OnAnimationFinished when the Outro
            // clip reports finished, so the screen stays visible while it animates out.
            if (!_forceContextEnd)
            {
                PlayAnimation(_menuVariables.AnimationController, (int)PostSeasonVariables.eAnimationList.Outro);                
            }
            else
            {
                // Forced exit skips the Outro, so the hide and OnLeft happen here instead of in
                // the animation callback.
                base.Hide();
                OnLeft();
            }
        }

        /// <summary>
        /// Reacts only to the press from the primary device; releases and other devices are
        /// ignored.
        /// </summary>
        void                    OnBackInput(bool isDown, Device device)
        {
            if (isDown && device == PrimaryDevice)
            {
                // force the view to end
                OnBackSelected(null, true);
            }
        }

        /// <summary>
        /// Action1 starts a single simulated game only while IsPostSeasonComplete is false, the
        /// same test SetPrompts uses for the X prompt; other inputs are ignored.
        /// </summary>
        void                    OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
        {
            if (device == PrimaryDevice && isDown)
            {
                switch (input)
                {
                    case UIFocusController.GenericInputs.Action1:
                        if (!IsPostSeasonComplete())
                            DispatchEvent(UIEventID.eSimSingleGame, this);
                        break;
                }
            }
        }

        /// <summary>
        /// Drops the widget reference before the base teardown; the other members all dereference
        /// _menuVariables, so none should run after this.
        /// </summary>
        public override void     Destroy()
        {            
            _menuVariables = null;
            base.Destroy();
        }

        /// <summary>
        /// True when nothing is left for the user to simulate. &amp;&amp; binds tighter than ||, so
        /// this reads: not qualified, or eliminated, or (the user's series is the World Series and
        /// it is complete). A qualified, not eliminated user in an unfinished division series gives
        /// false.
        /// </summary>
        bool                    IsPostSeasonComplete()
        {
            Postseason currentPostseason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
            return !currentPostseason.IsUserQualified || currentPostseason.IsUserEliminated || currentPostseason.GetUserSeries().Level == ePostseasonLevel.WorldSeries && currentPostseason.GetUserSeries().IsComplete;
        }

        /// <summary>
        /// Fills the whole bracket from one Postseason snapshot, then plays the Intro clip. The
        /// World Series is looked up with league None; each league has one wild card series, two
        /// division series at indexes 0 and 1, and one championship series at index 0.
        /// </summary>
        public void             DrawMatchUp(Postseason _currentPostseason)
        {                        
            PostseasonSeries worldSeries = _currentPostseason.GetSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0);

            PostseasonSeries alcs = _currentPostseason.GetSeries(eLeague.American, ePostseasonLevel.ChampionshipSeries, 0);
            PostseasonSeries nlcs = _currentPostseason.GetSeries(eLeague.National, ePostseasonLevel.ChampionshipSeries, 0);

            PostseasonSeries alds1 = _currentPostseason.GetSeries(eLeague.American, ePostseasonLevel.DivisionSeries, 0);
            PostseasonSeries alds2 = _currentPostseason.GetSeries(eLeague.American, ePostseasonLevel.DivisionSeries, 1);
            PostseasonSeries nlds1 = _currentPostseason.GetSeries(eLeague.National, ePostseasonLevel.DivisionSeries, 0);
            PostseasonSeries nlds2 = _currentPostseason.GetSeries(eLeague.National, ePostseasonLevel.DivisionSeries, 1);
            
            PostseasonSeries alWc = _currentPostseason.GetSeries(eLeague.American, ePostseasonLevel.WildCardSeries, 0);
            PostseasonSeries nlWc = _currentPostseason.GetSeries(eLeague.National, ePostseasonLevel.WildCardSeries, 0);

            FillDataWithMatchUp(_menuVariables.AWCTeam1, _menuVariables.AWCTeam2, alWc);                
            FillDataWithMatchUp(_menuVariables.ALDS1Team1, _menuVariables.ALDS1Team2, alds1);
            FillDataWithMatchUp(_menuVariables.ALDS2Team1, _menuVariables.ALDS2Team2, alds2);
            FillDataWithMatchUp(_menuVariables.ALCSTeam1, _menuVariables.ALCSTeam2, alcs);

            FillDataWithMatchUp(_menuVariables.NWCTeam1, _menuVariables.NWCTeam2, nlWc);
            FillDataWithMatchUp(_menuVariables.NLDS1Team1, _menuVariables.NLDS1Team2, nlds1);
            FillDataWithMatchUp(_menuVariables.NLDS2Team1, _menuVariables.NLDS2Team2, nlds2);
            FillDataWithMatchUp(_menuVariables.NLCSTeam1, _menuVariables.NLCSTeam2, nlcs);

            // World Series labels start empty and are refilled below only once the series has
            // games played.
            _menuVariables.WSTeamName1.text = string.Empty;
            _menuVariables.WSTeamName2.text = string.Empty;

            _menuVariables.WSTeamScore1.text = string.Empty;
            _menuVariables.WSTeamScore2.text = string.Empty;

            // These stay None unless the matching feeder series is complete; ChildSeries1 is
            // treated as the AL side and ChildSeries2 as the NL side.
            eTeam alTeam = eTeam.None;
            eTeam nlTeam = eTeam.None;

            if (worldSeries.ChildSeries1.IsComplete)
            {
                // Swaps the AL placeholder for the finalist panel; the logo and color tables are
                // both indexed by the team's Id.
                _menuVariables.ALNoTeam.gameObject.SetActive(false);
                _menuVariables.ALTeam.gameObject.SetActive(true);

                _menuVariables.VSEmpty.gameObject.SetActive(false);
                _menuVariables.VS.gameObject.SetActive(true);

                alTeam = worldSeries.ChildSeries1.Winner;
                CYVERATeamInfo alTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(alTeam);
                _menuVariables.ALTeamIcon.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)alTeamInfo.Id];
                _menuVariables.ALTeamColor.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)alTeamInfo.Id].PrimaryColor;
                _menuVariables.ALTeamCity.text = alTeamInfo.City.ToUpper();
                _menuVariables.ALTeamName.text = alTeamInfo.Name.ToUpper();
            }
            
            if (worldSeries.ChildSeries2.IsComplete)
            {
                _menuVariables.NLNoTeam.gameObject.SetActive(false);
                _menuVariables.NLTeam.gameObject.SetActive(true);

                _menuVariables.VSEmpty.gameObject.SetActive(false);
                _menuVariables.VS.gameObject.SetActive(true);

                nlTeam = worldSeries.ChildSeries2.Winner;
                CYVERATeamInfo nlTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(nlTeam);
                _menuVariables.NLTeamIcon.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)nlTeamInfo.Id];
                _menuVariables.NLTeamColor.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)nlTeamInfo.Id].PrimaryColor;
                _menuVariables.NLTeamCity.text = nlTeamInfo.City.ToUpper();
                _menuVariables.NLTeamName.text = nlTeamInfo.Name.ToUpper();
            }
            
            // This branch has the last word on the VS art: an uninitialized World Series shows
            // VSEmpty even if a feeder series finished above.
            if (worldSeries.Initialized)
            {
                _menuVariables.VSEmpty.SetActive(false);
                _menuVariables.VS.SetActive(true);

                // Orders the scores so column 1 holds the AL team's wins. If the NL team holds
                // home field, hasHFA is false, so score1 reads OtherTeam wins (AL) and score2
                // reads HomeFieldAdvantageTeam wins (NL).
                bool hasHFA = worldSeries.HomeFieldAdvantageTeam == alTeam;
                if (worldSeries.GamesPlayed != 0)
                {
                    _menuVariables.WSTeamName1.text = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(alTeam).Abbreviation.ToUpper();
                    _menuVariables.WSTeamName2.text = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(nlTeam).Abbreviation.ToUpper();

                    _menuVariables.WSTeamScore1.text = worldSeries.GetWins(hasHFA ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam).ToString();
                    _menuVariables.WSTeamScore2.text = worldSeries.GetWins(hasHFA ? ePostseasonSeriesSide.OtherTeam : ePostseasonSeriesSide.HomeFieldAdvantageTeam).ToString();
                }
                else
                {
                    _menuVariables.WSTeamName1.text = string.Empty;
                    _menuVariables.WSTeamName2.text = string.Empty;

                    _menuVariables.WSTeamScore1.text = string.Empty;
                    _menuVariables.WSTeamScore2.text = string.Empty;
                }

                // Shows the next game the user will play, GamesPlayed + 1, so after 3 games it
                // reads game 4. If the user's World Series is over it shows GamesPlayed, and a
                // user out of the postseason sees a dash.
                if (!_currentPostseason.IsUserQualified || _currentPostseason.IsUserEliminated)
                {
                    _menuVariables.WorldSeriesGameNumber.text = "-";
                }
                else if (_currentPostseason.GetUserSeries().Level == ePostseasonLevel.WorldSeries && _currentPostseason.GetUserSeries().IsComplete)
                {
                    _menuVariables.WorldSeriesGameNumber.text = string.Format(UILocalization.kPostSeasonGameNumberFormat, (_currentPostseason.GetUserSeries().GamesPlayed).ToString());
                }
                else
                {
                    _menuVariables.WorldSeriesGameNumber.text = string.Format(UILocalization.kPostSeasonGameNumberFormat, (_currentPostseason.GetUserSeries().GamesPlayed + 1).ToString());
                }

                // A finished World Series replaces the game number with a dash and turns on the
                // winner's icon; a winner matching neither finalist changes nothing.
                if (worldSeries.IsComplete)
                {
                    if (worldSeries.Winner == alTeam)
                    {
                        _menuVariables.WorldSeriesGameNumber.text = "-";
                        _menuVariables.ALWinIcon.gameObject.SetActive(true);
                    }
                    else if(worldSeries.Winner == nlTeam)
                    {
                        _menuVariables.WorldSeriesGameNumber.text = "-";
                        _menuVariables.NLWinIcon.gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                _menuVariables.VSEmpty.SetActive(true);
                _menuVariables.VS.SetActive(false);
                _menuVariables.WorldSeriesGameNumber.text = string.Empty;
            }
            PlayAnimation(_menuVariables.AnimationController, (int)PostSeasonVariables.eAnimationList.Intro);
        }

        /// <summary>
        /// Resolves the two teams of one series and fills their slots. A side with a feeder series
        /// takes that feeder's winner; without one it takes HomeFieldAdvantageTeam or OtherTeam. A
        /// side that resolves to None gets the placeholder look. Wins come from the
        /// HomeFieldAdvantageTeam side when the team equals it, else from OtherTeam, and are shown
        /// only once GamesPlayed is not zero.
        /// </summary>
        void                    FillDataWithMatchUp(GameObject team1GO, GameObject team2GO, PostseasonSeries matchUpData)
        {
            eTeam team1 = eTeam.None;
            eTeam team2 = eTeam.None;

            team1 = (matchUpData.ChildSeries1 != null ? matchUpData.ChildSeries1.Winner : matchUpData.HomeFieldAdvantageTeam);
            team2 = (matchUpData.ChildSeries2 != null ? matchUpData.ChildSeries2.Winner : matchUpData.OtherTeam);

            if (team1 != eTeam.None)
            {
                FillGOWithTeamData(team1GO, matchUpData.GamesPlayed != 0, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team1), matchUpData.GetWins(matchUpData.HomeFieldAdvantageTeam == team1 ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam));
            }
            else
            {
                FillGOWithTeamData(team1GO, false, null, 0);
            }
            if (team2 != eTeam.None)
            {
                FillGOWithTeamData(team2GO, matchUpData.GamesPlayed != 0, ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team2), matchUpData.GetWins(matchUpData.HomeFieldAdvantageTeam == team2 ? ePostseasonSeriesSide.HomeFieldAdvantageTeam : ePostseasonSeriesSide.OtherTeam));
            }
            else
            {
                FillGOWithTeamData(team2GO, false, null, 0);
            }
        }

        /// <summary>
        /// Finds the slot's children by name (BGIcon, NoTeamIcon, TeamIcon, TeamName, TeamScore);
        /// each must exist under teamGO, while the null checks let a child lack its component. With
        /// teamInfo it shows abbreviation, team color and logo; with null it shows dashes, a fixed
        /// background color and the no-team icon.
        /// </summary>
        void                    FillGOWithTeamData(GameObject teamGO, bool gameIsPlayed, CYVERATeamInfo teamInfo, int score)
        {
            UISprite spriteBG                       = teamGO.transform.FindChild("BGIcon").GetComponent<UISprite>();
            UISprite spriteNoTeamIcon               = teamGO.transform.FindChild("NoTeamIcon").GetComponent<UISprite>();
            UITexture textureTeamIcon               = teamGO.transform.FindChild("TeamIcon").GetComponent<UITexture>();
            UILabel labelTeamName                   = teamGO.transform.FindChild("TeamName").GetComponent<UILabel>();
            UILabel labelTeamScore                  = teamGO.transform.FindChild("TeamScore").GetComponent<UILabel>();

            if (teamInfo != null)
            {
                if (labelTeamName != null)
                {
                    labelTeamName.text = teamInfo.Abbreviation;
                }
                // The score label is written only after a game has been played, so before that it
                // keeps whatever text it already had.
                if (gameIsPlayed && labelTeamScore != null)
                {
                    labelTeamScore.text = score.ToString();
                }
                if (spriteBG != null)
                {
                    spriteBG.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)teamInfo.Id].PrimaryColor;
                }
                if (textureTeamIcon != null)
                {
                    textureTeamIcon.gameObject.SetActive(true);
                    textureTeamIcon.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)teamInfo.Id];
                }
                if (spriteNoTeamIcon != null)
                {
                    spriteNoTeamIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                if (labelTeamName != null)
                {
                    labelTeamName.text = "-";
                }
                if (gameIsPlayed && labelTeamScore != null)
                {
                    labelTeamScore.text = "-";
                }
                if (spriteBG != null)
                {
                    spriteBG.color = new Color(0.15234375f, 0.171875f, 0.28515625f);
                }
                if (textureTeamIcon != null)
                {
                    textureTeamIcon.gameObject.SetActive(false);
                }
                if (spriteNoTeamIcon != null)
                {
                    spriteNoTeamIcon.gameObject.SetActive(true);
                }
            }
        }
        

        /// <summary>
        /// Rebuilds the prompt bar: Back is always listed, the X sim prompt only while
        /// IsPostSeasonComplete is false. Each ButtonPrompt is added as a new component on the
        /// variables GameObject.
        /// </summary>
        public void               SetPrompts()
        {
            ManagerSingleton<PromptsManager>.Instance.Clear();

            var prompts = new System.Collections.Generic.List<ButtonPrompt>
            {   
                _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack)
            };

            if (!IsPostSeasonComplete())
                prompts.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kSimGame));
            ManagerSingleton<PromptsManager>.Instance.Set(prompts);
        }

        /// <summary>
        /// Only the Outro finish matters: it removes this handler, then completes the hide that
        /// Hide deferred. Intro and Idle finishes are ignored.
        /// </summary>
        private void OnAnimationFinished(PostSeasonVariables.eAnimationList clip)
        {                        
            switch (clip)
            {
                case PostSeasonVariables.eAnimationList.Outro:
                    _menuVariables.OnAnimationFinished -= OnAnimationFinished;
                    base.Hide();
                    OnLeft();
                    break;
            }
        }

        /// <summary>
        /// Subscribed in Show and removed in Hide; when the 3D scene's doors finish closing it
        /// forwards eStadiumDoorsClosedFinished, and other clips are ignored.
        /// </summary>
        private void On3dSceneAnimationFinished(FrontEndSceneManager.eAnimationList clip)
        {
            switch (clip)
            {
                case FrontEndSceneManager.eAnimationList.DoorsClose:                    
                    DispatchEvent(UIEventID.eStadiumDoorsClosedFinished, this);
                    break;
            }
        }
    }
}
