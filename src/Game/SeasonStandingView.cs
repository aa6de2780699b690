using System;
using System.Collections.Generic;

using UnityEngine;


namespace Game
{
	public class SeasonStandingView : UIScreenView
	{
		#region Subclasses

		[Serializable]
		public class TeamLabels
		{
			public UITexture TeamIcon;
			public UILabel TeamName;
			public UISprite Background;

			public List<UILabel> StatsLabels;
			
		}

		[Serializable]
		public class DivisionLabels
		{
			public UILabel DivisionName;
			public List<TeamLabels> Team;
		}

		private enum eLabelType
		{
			W_Stats,
			L_Stats,
			PCT_Stats,
			GB_Stats,
			WCGB_Stats,
			L10_Stats,
			STRK_Stats,
			HOME_Stats,
			ROAD_Stats
		}

		#endregion

		protected int _currentOutroAnimationCount;
		protected SeasonStandingVariables _menuVariables;
		protected int _numberOfOutroAnimations = 1;
		private const int TEAM_INFO_COUNT_PER_DIVISION = 5;
		private const string _kWildCardClinch = "W - ";
		private const string _kPlayoffClinch = "X - ";
		private const string _kDivisionClinch = "Y - ";

		private Color blueColor = new Color(0.8828125f, 0.8828125f, 0.8828125f);

		private bool _showAmericanStandings = true;

		public bool ShowAmericanStandings
		{
			get { return _showAmericanStandings; }
			set { _showAmericanStandings = value; }
		}

		private float _leagueSwipeCache = 0;

		public SeasonStandingView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
			: base(uiScreenId, prefab, destObj)
		{

		}

		public override void Show()
		{
			base.Show();
			SetCommonBackgroundVisibility(true);
			OnEntered();

			_menuVariables.OnAnimationFinished += OnAnimationFinished;
			_menuVariables.LeagueSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
			_menuVariables.LeagueSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
			UIScreenViewMgr.Instance.FocusController.Activate();

			AddInputBackListener(new UIFocusController.InputBackReceived(OnBackInput));
			AddInputGenericListener(new UIFocusController.InputGenericReceived(OnGenericInput));
		}

		public override void Hide()
		{
            RemoveInputBackListener();
            RemoveInputGenericListener();

			_menuVariables.LeagueSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
			_menuVariables.LeagueSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;

			UIScreenViewMgr.Instance.FocusController.Deactivate();
			PlayAnimation(_menuVariables.AnimationController, (int)SeasonStandingVariables.eAnimationList.Outro);
			ManagerSingleton<PromptsManager>.Instance.Clear();
		}

		public void OnSwipeStarted(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
		{
			if (mntr.GetInstanceID() == _menuVariables.LeagueSwipeMonitor.GetInstanceID())
			{
				_leagueSwipeCache = swipePos.x;
			}
		}
		
		public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
		{
			if (mntr.GetInstanceID() == _menuVariables.LeagueSwipeMonitor.GetInstanceID())
			{
				if (swipePos.x != _leagueSwipeCache)
				{
					_showAmericanStandings = !_showAmericanStandings;
					ShowStandings(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason, _showAmericanStandings);
				}
				_leagueSwipeCache = 0;
			}
		}
		
		private static readonly float kBumperPressScale = 0.8f;
		private static readonly float kBumperReleaseScale = 1.0f;
		protected override void ResolveAssets()
		{
			_menuVariables = uiObject.GetComponent<SeasonStandingVariables>();
			_menuVariables.ScreenTitle.text = UILocalization.kSeasonStandingTitle;


			for (int i = 0; i < _menuVariables.Wins.Length; i++)
			{
				_menuVariables.Wins[i].text = UILocalization.kSeasonStandingWinPrefix;
				_menuVariables.Losses[i].text = UILocalization.kSeasonStandingLosePrefix;
				_menuVariables.Pct[i].text = UILocalization.kSeasonStandingPct;
				_menuVariables.GB[i].text = UILocalization.kSeasonStandingGB;
				_menuVariables.WCGB[i].text = UILocalization.kSeasonStandingWCGB;
				_menuVariables.L10[i].text = UILocalization.kSeasonStandingL10;
				_menuVariables.Strk[i].text = UILocalization.kSeasonStandingSTRK;
				_menuVariables.Home[i].text = UILocalization.kSeasonStandingHOME;
				_menuVariables.Road[i].text = UILocalization.kSeasonStandingROAD;
			}


			var fgMain = uiObject.transform.FindChild("SeasonStandingFrontPanel");

			// Set prompts
			ManagerSingleton<PromptsManager>.Instance.Set(new List<ButtonPrompt>(){
				(_menuVariables.gameObject.AddComponent<ButtonPrompt>()).Init(PromptType.eB_Button, UILocalization.kPromptBack)
			}, true, null);
		}

		private void OnBackInput(bool isDown, GameFramework.Device device)
		{
			if (isDown && device == PrimaryDevice)
			{
				OnBackSelected(null, true);
			}
		}

		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
		{
			// Filter by unmapped device to avoid weird focus issues between the eTeamPanels.
			#if UNITY_EDITOR
			#else
			if (device == PrimaryDevice)
			{
			#endif
				if(isDown)
				{
					switch(input)
					{
						case UIFocusController.GenericInputs.RightTrigger:
							_menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
							DispatchEvent( UIEventID.eChangeLeague, device);
							UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease, true );
							break;
						case UIFocusController.GenericInputs.InputsCountEnd:
							_menuVariables.LtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
							DispatchEvent( UIEventID.eChangeLeague, device);
							UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease, true );
							break;
					}
				}
				else
				{
					switch(input)
					{
						case UIFocusController.GenericInputs.RightTrigger:
							_menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
							break;
						case UIFocusController.GenericInputs.InputsCountEnd:
							_menuVariables.LtPrompt.transform.localScale = new Vector3(kBumperReleaseScale, kBumperReleaseScale, kBumperReleaseScale);
							break;
						default:
							break;
					}
				}
			#if UNITY_EDITOR
			#else
			}
			#endif
		}

		public override void Destroy()
		{
			_menuVariables = null;
			base.Destroy();
		}

		public void ShowStandings(Season season, bool showAmericanStandings)
		{
			string league = showAmericanStandings ? UILocalization.kSeasonStandingAmericanDivisionPrefix : UILocalization.kSeasonStandingNationalDivisionPrefix;
			_menuVariables.LeagueName.text = showAmericanStandings ? UILocalization.kSeasonStandingAmerican : UILocalization.kSeasonStandingNational;
			_menuVariables.CentralDivisionName.text = league + " " + UILocalization.kSeasonStandingDivisionNameCentral;
			_menuVariables.WestDivisionName.text = league + " " + UILocalization.kSeasonStandingDivisionNameWest;
			_menuVariables.EastDivisionName.text = league + " " + UILocalization.kSeasonStandingDivisionNameEast;

			eLeague currentLeague = showAmericanStandings ? eLeague.American : eLeague.National;
			// 30 -- AL, 31 -- NL
			int eIndex = (int)currentLeague == 0 ? 30 : 31;
			_menuVariables.LeagueBackground.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[eIndex];

			List<List<StandingsEntry>> standingsResult = season.GenerateStandings(currentLeague);

			for (eDivision eIndexDivision = eDivision.East; eIndexDivision < eDivision.NormalDivisionCount; eIndexDivision++)
			{
				// To check how many division clinch we have:
				int divisionLeaders = 0;
				for (int eIndexTeam = 0; eIndexTeam < SeasonStandingView.TEAM_INFO_COUNT_PER_DIVISION; eIndexTeam++)
				{
					if (standingsResult[(int)eIndexDivision][eIndexTeam].GamesBehindDivision == 0)
					{ divisionLeaders++; }
				}
				for (int eIndexTeam = 0; eIndexTeam < SeasonStandingView.TEAM_INFO_COUNT_PER_DIVISION; eIndexTeam++)
				{
					FillRow(standingsResult[(int)eIndexDivision][eIndexTeam], _menuVariables.TeamInfoLabels[(int)eIndexDivision].Team[eIndexTeam], divisionLeaders);
				}
			}

		}

		public void FillRow(StandingsEntry entry, SeasonStandingView.TeamLabels labels, int numDivisionLeaders)
		{
			CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(entry.Team);
			if (labels.TeamIcon != null)
			{
				labels.TeamIcon.mainTexture = ManagerSingleton<UITextureManager>.Instance.TeamLogoTextures[(int)teamInfo.Id];
			}
			labels.TeamName.text = teamInfo.Name.ToUpper();
			if (labels.Background != null)
			{
				if (entry.Team == ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.CurrentUserTeam)
				{
					labels.Background.alpha = 0.9f;
					labels.TeamName.color = Color.white;
					for (int i = 0; i < labels.StatsLabels.Count; i++)
					{
						labels.StatsLabels[i].color = Color.white;
					}
				}
				else
				{
					labels.Background.alpha = 0;
					labels.TeamName.color = blueColor;
					for (int i = 0; i < labels.StatsLabels.Count; i++)
					{
						labels.StatsLabels[i].color = blueColor;
					}
				}
			}

			if (entry.ClingchingStatus == eClinchingStatus.WildCard)
			{
				labels.TeamName.text = _kWildCardClinch + labels.TeamName.text.ToUpper();
			}
			else if (entry.ClingchingStatus == eClinchingStatus.DivisionOrWildCard)
			{
				labels.TeamName.text = _kPlayoffClinch + labels.TeamName.text.ToUpper();
			}
			else if (entry.ClingchingStatus == eClinchingStatus.Division)
			{
				labels.TeamName.text = _kDivisionClinch + labels.TeamName.text.ToUpper();
			}

			labels.StatsLabels[(int)SeasonStandingView.eLabelType.W_Stats].text = entry.Record.Wins.ToString();
			labels.StatsLabels[(int)SeasonStandingView.eLabelType.L_Stats].text = entry.Record.Losses.ToString();
			labels.StatsLabels[(int)SeasonStandingView.eLabelType.PCT_Stats].text = Utils.GetPercentageFormat(entry.Record.WinPercentage);

			if(entry.GamesBehindDivision == 0f)
			{
				labels.StatsLabels[(int)SeasonStandingView.eLabelType.GB_Stats].text = "-";
			}
			else
			{
				labels.StatsLabels[(int)SeasonStandingView.eLabelType.GB_Stats].text = entry.GamesBehindDivision.ToString();
			}

			// Special case when wild card GB is the damn same value in both divisions. (clinched division ones. )
			if( entry.GamesBehindWildCard == 0f || 
				(entry.GamesBehindDivision == 0f && numDivisionLeaders == 1) )
			{
				labels.StatsLabels[(int)SeasonStandingView.eLabelType.WCGB_Stats].text = "-";
			}
			else if(entry.GamesBehindWildCard < 0f)
			{
				labels.StatsLabels[(int)SeasonStandingView.eLabelType.WCGB_Stats].text = "+" + Math.Abs(entry.GamesBehindWildCard).ToString();
			}
			else
			{
				labels.StatsLabels[(int)SeasonStandingView.eLabelType.WCGB_Stats].text = entry.GamesBehindWildCard.ToString();
			}
			labels.StatsLabels[(int)SeasonStandingView.eLabelType.L10_Stats].text = entry.LastGamesWins + "-" + entry.LastGamesLosses;

			if (entry.Record.Losses == 0 && entry.Record.Wins == 0)
			{
				labels.StatsLabels[(int)SeasonStandingView.eLabelType.STRK_Stats].text = "0";
			}
			else
			{
				labels.StatsLabels[(int)SeasonStandingView.eLabelType.STRK_Stats].text
					= (entry.LastGameResult ? UILocalization.kSeasonStandingWinPrefix : UILocalization.kSeasonStandingLosePrefix) + entry.StreakLength;
			}

			labels.StatsLabels[(int)SeasonStandingView.eLabelType.HOME_Stats].text = entry.Record.HomeWins + "-" + entry.Record.HomeLosses;
			labels.StatsLabels[(int)SeasonStandingView.eLabelType.ROAD_Stats].text = entry.Record.AwayWins + "-" + entry.Record.AwayLosses;
		}

		private void OnAnimationFinished(SeasonStandingVariables.eAnimationList clip)
		{
			switch (clip)
			{
				case SeasonStandingVariables.eAnimationList.Outro:
					_menuVariables.OnAnimationFinished -= OnAnimationFinished;
					base.Hide();
					OnLeft();
					break;
			}
		}


	}
}
