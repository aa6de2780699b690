/*
 * Drives the in-game baseball HUD by turning game-model, camera, simulation, UI and multiplayer
 * events into calls on the HUD view. Enter subscribes the handlers and fills the score panel,
 * minimap and player panels; Leave unsubscribes the same set and calls Clean. Many handlers update
 * the view at once and then arm a TaskSequence (a timer followed by a delegate) held in a field.
 * Run advances every pending sequence each frame and nulls it when it succeeds, so a non-null task
 * field means a timed hide or follow-up is still waiting. Run also watches for lost online
 * connections, counts up home-run scores, expires online banners and follows the current batter's
 * controller.
 */
using UnityEngine;
using System.Collections;

namespace Game
{
	using GameFramework;
	using GameFramework.debug.control;

	public class HUDComponent : MultiplayerGlobalDataListenerComponent
	{
		#region Const
		/// <summary>
		/// One second. It is the hide delay for game event lines and the interval between
		/// score-updater steps; the infield-fly and score-updater close tasks also use it.
		/// </summary>
		private const float kGameEventDelay = 1f;
		private const float kStrikeOutDelay = 1.075f;

		private const float kOnlineGameEventDelay = 2f;
		/// <summary>
		/// Time before pitch speed text gives way to the ball/strike counters.
		/// DelayHideScoreUpdater also waits this long after game over before hiding the score
		/// updater.
		/// </summary>
		private const float kPitchSpeedTextDelay = 1.5f;
		/// <summary>
		/// Delay before the score updater closes once OnUpdaterTimerFinished finds no runs left to
		/// step through.
		/// </summary>
		private const float kTopScorePanelDelay = 2f;
		/// <summary>
		/// Time the strikeout state stays on the score panel before OnStrikeOutTimerFinished
		/// refreshes the box and clears _recentStrikeout.
		/// </summary>
		private const float kKboxDelay = 3f;
		/// <summary>
		/// Time the pitcher information panel stays visible after it is shown or re-armed.
		/// </summary>
		private const float kPitcherPanelDelay = 4f;
		/// <summary>
		/// Length of the TimedDelegateTask that repositions pitcher and runner callouts before they
		/// are hidden.
		/// </summary>
		private const float kPitcherCalloutDelay = 4f;
		private const float kAchievementDisplayTime = 5f;
		/// <summary>
		/// Pixel margin used by AllBasesVisible. A base projected closer than this to any screen
		/// edge counts as not visible.
		/// </summary>
		private const float kBaseDeltaPosition = 20f;
		/// <summary>
		/// Time the batter panel stays up after an in-progress game is restored.
		/// </summary>
		private const float kBatterPanelDelay = 4f;
		private const float kShowInputDelay = 0.1f;
		#endregion

		/// <summary>
		/// Every Task field below is a one-shot TaskSequence. Run executes it each frame and sets
		/// the field back to null once Execute returns Succeeded.
		/// </summary>
		private GameFramework.Task _onlineGameEventTasks;
		/// <summary>
		/// One pending hide task per GameEventLine, indexed by casting the line enum to int. The
		/// constructor sizes the array to GameEventLine.Count.
		/// </summary>
		private GameFramework.Task[] _gameEventTasks;
		/// <summary>
		/// OUT text task armed on a third strike, whether fouled or not.
		/// </summary>
		private GameFramework.Task _strikeOutWalkTask;
		/// <summary>
		/// Delayed end of the strikeout (K box) score panel state.
		/// </summary>
		private GameFramework.Task _kBoxTask;
		/// <summary>
		/// Delay after a pitch before the ball/strike counters are redrawn from the current at-bat.
		/// </summary>
		private GameFramework.Task _scorePanelPitchSpeedTask;
		private GameFramework.Task _pitcherPanelTask;
		private GameFramework.Task _pitcherCalloutTask;
		/// <summary>
		/// Steps the normal, non-home-run score updater one run at a time.
		/// </summary>
		private GameFramework.Task _scoreUpdaterTask;
		/// <summary>
		/// Closes the score updater after its last step.
		/// </summary>
		private GameFramework.Task _closeScoreUpdaterTask;
		private GameFramework.Task _infieldFlyTask;
		
		/// <summary>
		/// Set by OnOut when the out was a strikeout. While it is true, OnPlayReset and
		/// OnRestoreInProgressGame leave the ball/strike counters alone so the strikeout display
		/// stays. The K-box timer, the fielding camera and OnHalfInningOver clear it.
		/// </summary>
		private bool _recentStrikeout;
		/// <summary>
		/// True after a walk or a hit-by-pitch without a swing, whether reported locally or by RPC.
		/// OnRestoreInProgressGame reads it to put the score panel in the Bases state. Play reset
		/// and restore clear it.
		/// </summary>
		private bool _walkOrHBP;
		/// <summary>
		/// Set when a fielder catches the ball and cleared on play reset or restore.
		/// </summary>
		private bool _ballHasBeenCaught;
		/// <summary>
		/// Set by OnRuns when runs come from a home run outside demo mode. It makes
		/// ShowScoreUpdater use the countdown driven by Run instead of the timer chain. It is also
		/// passed to SetScoreUpdaterVisibility, and OnUpdaterScoreTimerFinished clears it.
		/// </summary>
		private bool _justHitHomeRun;
		/// <summary>
		/// Home-run runs not yet added to the score the updater shows. Run decrements it once per
		/// step until it reaches zero.
		/// </summary>
		private int _homeRunScore;
		/// <summary>
		/// Number of extra score-updater steps still due. It starts at -1, so one run scored makes
		/// it 0, which means the first step is also the last. OnUpdaterScoreTimerFinished and Clean
		/// set it back to -1.
		/// </summary>
		private int _moreRunsScored = -1;
		
		/// <summary>
		/// Seconds between home-run countdown steps, set to 2 / _homeRunScore so the whole count
		/// takes about two seconds. Example: four runs give 0.5 s per step.
		/// </summary>
		private float _scoreUpdateDelay;
		/// <summary>
		/// Time gathered toward the next countdown step. It returns to zero after each step.
		/// </summary>
		private float _currentScoreUpdateDelay;
		
		/// <summary>
		/// Turns on the home-run countdown block in Run. The block turns it off again when
		/// _homeRunScore reaches zero.
		/// </summary>
		private bool _updateCutsceneScore;
		/// <summary>
		/// True only while the camera is in Fielding mode. In that state Run re-shows the minimap
		/// every frame, and OnOverthrow and OnBallCaught may show the minimap input.
		/// </summary>
		private bool _basesVisibilityTracking;
		
		/// <summary>
		/// Set by Unfocus when a pitch speed task was pending. Focus then arms a new one with the
		/// full delay, because the remaining time is not kept.
		/// </summary>
		private bool _needToResetScorePanelPitchSpeedTimer;
		/// <summary>
		/// The score-updater close timer is carried across focus loss the same way: Unfocus records
		/// it and Focus rebuilds it.
		/// </summary>
		private bool _needToResetScoreUpdaterTimer;
		
		/// <summary>
		/// Holds the newHalfInning flag from OnPlayReset so the next OnPlayStarted shows the
		/// pitcher panel again and then clears the flag.
		/// </summary>
		private bool _newHalfInningOnLastPlayReset;
		
		/// <summary>
		/// Ensures that only the first SetCurrentBatterInformations call made with batterSubsCalled
		/// true passes the extra trailing true to the view. Clean does not reset it.
		/// </summary>
		private bool _setBatterInfoFirstTime;
		/// <summary>
		/// A focused fielder reported while the camera was not Fielding. OnCameraModeChanged
		/// applies it and clears it when the camera enters Fielding.
		/// </summary>
		private Player _currentFocusFielder;
		/// <summary>
		/// Latch so disconnection handling in Run happens once. Enter resets it; Clean does not.
		/// </summary>
		private bool _disconnected;
		/// <summary>
		/// Set when a pitcher substitution arrives while the simulation is paused. OnPauseChanged
		/// shows the pitcher panel when play resumes.
		/// </summary>
		private bool _showPitcherInfoAfterPause;
		/// <summary>
		/// True between OnHalfInningOver and OnHalfInningChanged. During that time OnBallCaught
		/// leaves the minimap input and cutoff button alone.
		/// </summary>
		private bool _inningHasEnded;
		
		/// <summary>
		/// The batter controller whose OnSetState event is subscribed. Run swaps the subscription
		/// when the current batter's controller changes.
		/// </summary>
		private BatterController _cachedBatterController;
		private GameFramework.Task _batterPanelTask;
		private GameFramework.Task _delayedShowInputTask;

		/// <summary>
		/// Seconds left for the online game event banner. It counts down in Run while
		/// _onlineGameEventIsDisplayed is true.
		/// </summary>
		private float _displayTimer = 0f;
		private bool _onlineGameEventIsDisplayed = false;
		/// <summary>
		/// Set by Unfocus when a banner was on screen, so Focus shows it again with a new timer.
		/// </summary>
		private bool _needToResetOnlineGameEventTimer = false;

		/// <summary>
		/// Debug toggles that keep the first-base or third-base side camera on, whatever the
		/// runners or fielding mode.
		/// </summary>
		private bool firstBaseCameraAlwaysVisible;
		private bool thirdBaseCameraAlwaysVisible;

		/// <summary>
		/// Debug menu page. It is created in Enter and removed in Leave, in both cases only when
		/// the config debug flag is set.
		/// </summary>
		private Page page;

		/// <summary>
		/// The declared order is the order in which SetCurrentBatterInformations tries stat
		/// phrases. The loop stops after two phrases are printed, so earlier entries win.
		/// </summary>
		private enum eBattingStatPriority : int
		{
			HomeRun = 0,
			RBI,
			Triple,
			Double,
			Run,
			SB,
			HBP,
			BB,
			SO,
			
			Count
		}

		/// <summary>
		/// Passes the action task counts and the run-when-entered scope to the base class and
		/// allocates one hide-task slot per game event line.
		/// </summary>
		public HUDComponent()
			: base(new GFContextLib.GFContextComponent.ActionTaskCount(0u, 0u, 1u, 1u, 1u, 1u), GFContextLib.GFContextRunScope.eRunWhenEntered)
		{
			_gameEventTasks = new GameFramework.Task[(int) GameEventLine.Count];
		}
		#region Initialization and Cleaning

		/// <summary>
		/// Shortcut to the GlobalData singleton, used for the game setup, game mode, session and
		/// disconnection status.
		/// </summary>
		private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }

		private bool IsMultiplayer { get { return GlobalData.GameSetup.IsMultiplayer; } }

		/// <summary>
		/// Enter first wires every handler, so the initial panel setup below runs with the
		/// subscriptions in place. It then fills the score panel, minimap, pitcher panel (with its
		/// 4-second hide timer) and batter panel. Last it adds the debug page and shows the
		/// batting/pitching mobile input if the bat camera is already active.
		/// </summary>
		protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
		{
			// A new entry must be able to detect and react to a disconnect again.
			_disconnected = false;
			ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled += OnFieldingModeEnabled;
			ManagerSingleton<BallGameModel>.Instance.OnLeaveGame += OnLeaveGame;
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
			ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;
			ManagerSingleton<BallGameModel>.Instance.OnPlayStarted += OnPlayStarted;
			ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent += OnOffenseEvent;
			ManagerSingleton<BallGameModel>.Instance.OnOut += OnOut;
			ManagerSingleton<BallGameModel>.Instance.OnRunScored += OnRuns;
			// Strike counts and thrown balls use Add/Remove methods instead of events. Leave must
			// call RemoveStrikeCountDelegate and RemoveOnBallThrown to match.
			ManagerSingleton<BallGameModel>.Instance.AddStrikeCountDelegate(OnStrikeCount);
			ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver += OnHalfInningOver;
			ManagerSingleton<BallGameModel>.Instance.OnHalfInningChanged += OnHalfInningChanged;
			ManagerSingleton<BallGameModel>.Instance.OnSafeCall += OnSafeCall;
			ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged += OnFocusedFielderChanged;
			ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution += OnBatterSubstitution;
			ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution += OnPitcherSubstitution;
			ManagerSingleton<BallGameModel>.Instance.OnPitchStarted += OnPitchStarted;
			ManagerSingleton<CameraManager>.Instance.OnSideCameraChange += OnSideCameraChange;
			ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
			ManagerSingleton<BallGameModel>.Instance.OnBallCaught += OnBallCaught;
			ManagerSingleton<BallGameModel>.Instance.OnOverthrow += OnOverthrow;
			ManagerSingleton<BallGameModel>.Instance.OnInfieldFly += OnInfieldFly;
			ManagerSingleton<BallGameModel>.Instance.OnGameOver += OnGameOver;
			ManagerSingleton<BallGameModel>.Instance.OnPlayHomeRunSequence += OnPlayHomeRunSequence;
			ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent += OnPickOffIntent;
			ManagerSingleton<BallGameModel>.Instance.OnFielderIsCutoff += OnFielderIsCutoff;
			ManagerSingleton<BallGameModel>.Instance.AddOnBallThrown(OnBallThrown);
			ManagerSingleton<SimulationManager>.Instance.OnPauseChanged += OnPauseChanged;
			
			// Add event for UI
			UIScreenFactory.HUDMenuViewInstance.OnUIScreenViewEvent += OnUICallback;
			((MenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

			// Add event for MP
			if (ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer)
			{
				// Subscribed only in multiplayer. Leave removes it under the same IsMultiplayer
				// check.
				ManagerSingleton<MultiplayerManager>.Instance.onOffenseEventUpdate += OnOffenseEventUpdate;
			}
			
			InitScorePanel();
			InitMiniMap();
			SetCurrentPitcherInformations();
			_pitcherPanelTask = new TaskSequence(
			    new TimerTask(kPitcherPanelDelay, true),
				new DelegateTask(() => OnPitcherTimerFinished()));
			// false keeps _setBatterInfoFirstTime unset, so the first later call from a batter
			// substitution still sends the extra first-time flag.
			SetCurrentBatterInformations(false);
			
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				page = new ObjectPage("Hud", this);
				ManagerSingleton<GameFramework.debug.DebugMenu>.Instance.Add(page);
			}

			// If the HUD is entered while already batting, no camera-mode event will arrive to
			// show the input, so it is shown here.
			if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat)
			{
				UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(true);
			}
			
			return base.Enter(aActionTask);
		}
		
		/// <summary>
		/// Runs when the HUD regains focus, for example after a popup or pause menu. It shows the
		/// HUD and, unless a home-run sequence is playing or the player quit, restores the
		/// onboarding panel, the side elements, the score panel and the batter panel. It then
		/// re-arms timers whose progress was lost while unfocused.
		/// </summary>
		protected override GFAsyncLib.GFAsyncTask Focus(uint aActionTask)
		{
			base.Focus(aActionTask);
			UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(true);
			
			if ((!ManagerSingleton<BallGameModel>.Instance.IsHomeRunSequencePlaying)
				&& (ManagerSingleton<BallGameModel>.Instance.GameOverType != BallGameModel.eGameOverType.QuitGame))
			{
				// Show the onboarding panel
				ManagerSingleton<OnboardingPanel>.Instance.gameObject.SetActive(true);
				
				// Uses the view's remembered side camera visibility, so focused elements come back
				// as they were before focus was lost.
				UIScreenFactory.HUDMenuViewInstance.ToggleFocusedHudElements(
					    UIScreenFactory.HUDMenuViewInstance.WasLeftCameraVisible,
						UIScreenFactory.HUDMenuViewInstance.WasRightCameraVisible);

				UIScreenFactory.HUDMenuViewInstance.SetScorePanelVisibility(true);
				UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(true);
			}
			
			// Reset pitcher visibility
			_pitcherPanelTask = new TaskSequence(
                    new TimerTask(kPitcherPanelDelay, true),
                    new DelegateTask(() => OnPitcherTimerFinished()));
			
			// The pitch speed timer restarts with its full 1.5 s. Only its pending state was kept
			// by Unfocus, not its remaining time.
			if (_needToResetScorePanelPitchSpeedTimer)
			{
				_needToResetScorePanelPitchSpeedTimer = false;
				_scorePanelPitchSpeedTask = new TaskSequence(
                new TimerTask(kPitchSpeedTextDelay, true),
                new DelegateTask(() => OnPitchSpeedTimerFinished()));
			}
			// Every event line gets a fresh one-second hide task, whether or not it was showing a
			// message. Any message left on screen therefore disappears one second after focus
			// returns.
			for (var i = GameEventLine.eEventLine0; i < GameEventLine.Count; ++i)
			{
				// A copy is taken because a for-loop variable is shared across iterations. Without
				// it, every lambda would see the final value, GameEventLine.Count.
				var currentLine = i;
				_gameEventTasks[(int) currentLine] = new TaskSequence(
                                                      new TimerTask(kGameEventDelay, true),
                                                      new DelegateTask(() => OnGameEventTimerFinished(currentLine)));
			}
			
			
			// Rebuilds the close task for a score updater that was waiting to close when focus was
			// lost.
			if (_needToResetScoreUpdaterTimer)
			{
				_needToResetScoreUpdaterTimer = false;
				_closeScoreUpdaterTask = new TaskSequence(
                new TimerTask(kGameEventDelay, true),
                new DelegateTask(() => OnUpdaterScoreTimerFinished()));
			}
			
			// Brings back a banner that was visible at Unfocus. Its timer restarts from the
			// auto-pitching warning display time, whichever message was showing.
			if (_needToResetOnlineGameEventTimer)
			{
				_needToResetOnlineGameEventTimer = false;
				UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventVisibility(true);
				_displayTimer = ManagerSingleton<BallGameModel>.Instance.RankConstants.AutopitchingWarningDisplayTime;
				_onlineGameEventIsDisplayed = true;
			}
			
			return AsyncTaskMgr.DoneInstance;
		}
		
		/// <summary>
		/// Hides the HUD and records which timers and banners were active, so Focus can rebuild
		/// them. The onboarding panel is hidden if it still exists.
		/// </summary>
		protected override GFAsyncLib.GFAsyncTask Unfocus(uint aActionTask)
		{
			base.Unfocus(aActionTask);
			UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(false);
			
			// Only pending state is recorded here. The task objects themselves are left in place.
			_needToResetScorePanelPitchSpeedTimer = (_scorePanelPitchSpeedTask != null);
			_needToResetScoreUpdaterTimer = (_closeScoreUpdaterTask != null);
			_needToResetOnlineGameEventTimer = _onlineGameEventIsDisplayed;
			
			// The singleton or its GameObject may already be gone during teardown, so both are
			// checked before SetActive.
			if (ManagerSingleton<OnboardingPanel>.Instance != null
				&& ManagerSingleton<OnboardingPanel>.Instance.gameObject != null)
			{
				ManagerSingleton<OnboardingPanel>.Instance.gameObject.SetActive(false);
			}
			
			return AsyncTaskMgr.DoneInstance;
		}
		
		/// <summary>
		/// Mirrors Enter: removes the debug page, unsubscribes every handler Enter added and then
		/// calls Clean.
		/// </summary>
		protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
		{
			base.Leave(aActionTask);

			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				ManagerSingleton<GameFramework.debug.DebugMenu>.Instance.Remove(page);
			}
			
	
			ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled -= OnFieldingModeEnabled;
			ManagerSingleton<BallGameModel>.Instance.OnLeaveGame -= OnLeaveGame;
			ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
			ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
			ManagerSingleton<BallGameModel>.Instance.OnPlayStarted -= OnPlayStarted;
			ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent -= OnOffenseEvent;
			ManagerSingleton<BallGameModel>.Instance.OnOut -= OnOut;
			ManagerSingleton<BallGameModel>.Instance.OnRunScored -= OnRuns;
			ManagerSingleton<BallGameModel>.Instance.RemoveStrikeCountDelegate(OnStrikeCount);
			ManagerSingleton<BallGameModel>.Instance.OnHalfInningOver -= OnHalfInningOver;
			ManagerSingleton<BallGameModel>.Instance.OnHalfInningChanged -= OnHalfInningChanged;
			ManagerSingleton<BallGameModel>.Instance.OnSafeCall -= OnSafeCall;
			ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged -= OnFocusedFielderChanged;
			ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution -= OnBatterSubstitution;
			ManagerSingleton<BallGameModel>.Instance.OnPitcherSubstitution -= OnPitcherSubstitution;
			ManagerSingleton<BallGameModel>.Instance.OnPitchStarted -= OnPitchStarted;
			ManagerSingleton<CameraManager>.Instance.OnSideCameraChange -= OnSideCameraChange;
			ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
			ManagerSingleton<BallGameModel>.Instance.OnBallCaught -= OnBallCaught;
			ManagerSingleton<BallGameModel>.Instance.OnOverthrow -= OnOverthrow;
			ManagerSingleton<BallGameModel>.Instance.OnInfieldFly -= OnInfieldFly;
			ManagerSingleton<BallGameModel>.Instance.OnGameOver -= OnGameOver;
			ManagerSingleton<BallGameModel>.Instance.OnPlayHomeRunSequence -= OnPlayHomeRunSequence;
			ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent -= OnPickOffIntent;
			ManagerSingleton<BallGameModel>.Instance.OnFielderIsCutoff -= OnFielderIsCutoff;
			ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;
			ManagerSingleton<BallGameModel>.Instance.RemoveOnBallThrown(OnBallThrown);
			
			// Remove event for UI
			UIScreenFactory.HUDMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			((MenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
			
			// Remove event for MP
			if (ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer)
			{
				ManagerSingleton<MultiplayerManager>.Instance.onOffenseEventUpdate -= OnOffenseEventUpdate;
			}
			
				
			// Clean runs after unsubscribing, so no handler can re-arm a task once the fields are
			// cleared.
			Clean();
			return AsyncTaskMgr.DoneInstance;
		}
		
		/// <summary>
		/// Drops every pending task so nothing fires after Leave, and returns counters to their
		/// starting values, with _moreRunsScored back to -1. Other flags, such as
		/// _setBatterInfoFirstTime, _inningHasEnded, the online banner state and the debug camera
		/// toggles, keep their values.
		/// </summary>
		private void Clean()
		{
			// Clears each slot but keeps the array itself, so the next Enter can reuse it.
			for (var i = 0; i < _gameEventTasks.Length; i++)
			{
				_gameEventTasks[i] = null;
			}
			_onlineGameEventTasks = null;
			_strikeOutWalkTask = null;
			_kBoxTask = null;
			_scorePanelPitchSpeedTask = null;
			_pitcherPanelTask = null;
			_pitcherCalloutTask = null;
			_scoreUpdaterTask = null;
			_closeScoreUpdaterTask = null;
			_infieldFlyTask = null;
		
			_recentStrikeout = false;
			_walkOrHBP = false;
			_justHitHomeRun = false;
			_homeRunScore = 0;
			_scoreUpdateDelay = 0f;
			_currentScoreUpdateDelay = 0f;
			_updateCutsceneScore = false;
			_moreRunsScored = -1;
			
			_basesVisibilityTracking = false;
			_needToResetScorePanelPitchSpeedTimer = false;
			_currentFocusFielder = null;
			_cachedBatterController = null;
			_batterPanelTask = null;
			_delayedShowInputTask = null;
		}
		#endregion
		
		/// <summary>
		/// Per-frame work, in this order: online disconnection check, advancing every pending task,
		/// the home-run score countdown, the online banner timer, keeping the minimap visible while
		/// fielding, and following the current batter's controller.
		/// </summary>
		protected override void Run(float aDeltaTime)
		{
			base.Run(aDeltaTime);
			
			// Check if connection down online mode (for rank and friendly mode)
			if (GlobalData.GameSetup.GameMode == eGameMode.Friendly || 
				GlobalData.GameSetup.GameMode == eGameMode.Ranked)
			{
				// Only Friendly and Ranked games react to a lost connection. The _disconnected
				// latch keeps the block below from running more than once per Enter.
				if (!MultiplayerManager.IsConnected)
				{
					if (!_disconnected)
					{
						// Nothing happens until the session is ready. The check repeats each frame
						// until it is.
						if (ManagerSingleton<GlobalData>.Instance.Session.IsReady)
						{
							// The independent menu is found by its tag, and its ranked timer and
							// forfeit message are shut down before any popup appears.
							var sessionMgr = GameObject.FindGameObjectWithTag(
								"UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
							sessionMgr.SetRankedTimerVisibility(false);
							sessionMgr.SetForfeitMessageVisibility(false);
							sessionMgr.StopRankedTimer();
							// The latch is set before any popup is shown, so later frames skip
							// this block even if the popup flow takes several frames.
							_disconnected = true;
							if (GlobalData.GameSetup.GameMode == eGameMode.Friendly)
							{
								// In Friendly mode, a game that already ended for any reason other
								// than a forfeit is marked as disconnected between game over and
								// the newspaper screen. That status stops the popup below from
								// showing.
								if (ManagerSingleton<BallGameModel>.Instance.GameOverType != BallGameModel.eGameOverType.GameIsNotOver &&
									ManagerSingleton<BallGameModel>.Instance.GameOverType != BallGameModel.eGameOverType.ForfeitEnding)
								{
									GlobalData.DisconnectionStatus = Game.GlobalData.eDisconnectionStatus.BetweenGameOverAndNewsPaper;
								}

								// First we need to check if we were in a "PostGame Context" to avoid "Disconnected" popup
								if (GlobalData.DisconnectionStatus == Game.GlobalData.eDisconnectionStatus.None)
								{
									// Reached only when no other disconnection state applies, that
									// is, a live Friendly game lost its connection.
									DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionInGame);
								}
							}
							else if (GlobalData.GameSetup.GameMode == eGameMode.Ranked)
							{
								// In Ranked mode, a None status means the disconnect was
								// unexpected, so a popup is shown unless the game is already over.
								// Any other status, such as NormalGameOver set by OnLeaveGame, is
								// simply reset.
								if (GlobalData.DisconnectionStatus == Game.GlobalData.eDisconnectionStatus.None)
								{
									if (!ManagerSingleton<BallGameModel>.Instance.IsGameOver)
									{
										// Chooses between the session-lost popup and the
										// need-online-service popup, depending on whether the main
										// user's device is still signed in.
										bool isOnline = Core.IsUserSignedIn((uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
										PopupTransitionMap.ePopupTransition popupToDisplay = isOnline ? PopupTransitionMap.ePopupTransition.RankedSessionDisconnected : PopupTransitionMap.ePopupTransition.NeedAccesToOnlineService;
										DisplayPopUp(popupToDisplay);
									}				
								}
								else
								{
									GlobalData.ResetDisconnectionType();
								}
							}
						}
					}
				}
			}
			
			// Game events
			for (int i = 0; i < _gameEventTasks.Length; ++i)
			{
				// Each slot ticks independently. A slot becomes null once its sequence succeeds,
				// and DisplayMessage replaces it when a new message arrives.
				if (_gameEventTasks[i] != null)
				{
					var s = _gameEventTasks[i].Execute(aDeltaTime);
					if (s == GameFramework.Task.Status.Succeeded)
					{
						_gameEventTasks[i] = null;
					}
				}
			}
			if (_onlineGameEventTasks != null)
			{
				GameFramework.Task.Status s = _onlineGameEventTasks.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_onlineGameEventTasks = null;
				}
			}
			if (_kBoxTask != null)
			{
				GameFramework.Task.Status s = _kBoxTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_kBoxTask = null;
				}
			}
			if (_scorePanelPitchSpeedTask != null)
			{
				GameFramework.Task.Status s = _scorePanelPitchSpeedTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_scorePanelPitchSpeedTask = null;
				}
			}
			if (_batterPanelTask != null)
			{
				GameFramework.Task.Status s = _batterPanelTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_batterPanelTask = null;
				}
			}
			// Nothing in this component assigns this task apart from Clean, so it only runs if
			// something else sets the field.
			if (_delayedShowInputTask != null)
			{
				GameFramework.Task.Status s = _delayedShowInputTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
					{
						_delayedShowInputTask = null;
					}
			}
			if (_pitcherPanelTask != null)
			{
				GameFramework.Task.Status s = _pitcherPanelTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_pitcherPanelTask = null;
				}
			}
			if (_pitcherCalloutTask != null)
			{
				GameFramework.Task.Status s = _pitcherCalloutTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_pitcherCalloutTask = null;
				}
			}
			if (_strikeOutWalkTask != null)
			{
				GameFramework.Task.Status s = _strikeOutWalkTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_strikeOutWalkTask = null;
				}
			}
			if (_scoreUpdaterTask != null)
			{
				GameFramework.Task.Status s = _scoreUpdaterTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_scoreUpdaterTask = null;
				}
			}
			if (_closeScoreUpdaterTask != null)
			{
				GameFramework.Task.Status s = _closeScoreUpdaterTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_closeScoreUpdaterTask = null;
				}
			}
			// The infield-fly task has an empty final delegate. It only keeps _infieldFlyTask
			// non-null for one second.
			if (_infieldFlyTask != null)
			{
				GameFramework.Task.Status s = _infieldFlyTask.Execute(aDeltaTime);
				if (s == GameFramework.Task.Status.Succeeded)
				{
					_infieldFlyTask = null;
				}
			}

			/* Delayed score updater following a home run */
			if (_updateCutsceneScore)
			{
				// The countdown uses Unity's frame Time.deltaTime, not the aDeltaTime passed to
				// Run.
				_currentScoreUpdateDelay += Time.deltaTime;
				
				// Each step shows one more run. Example: offense total 5 after a three-run homer,
				// with _homeRunScore 3 and a step delay of about 0.67 s. Successive steps show 3,
				// 4 and then 5, and the last step reaches zero.
				if (_currentScoreUpdateDelay >= _scoreUpdateDelay)
				
				{
					int score = 0;
					// Decremented before the score is computed, so the displayed value is the
					// total minus the runs still pending.
					_homeRunScore--;
					ManagerSingleton<AudioScripts>.Instance.ScoreUpdate.Play();

					if (ManagerSingleton<BallGameModel>.Instance.GetOffenseSide() == TeamSide.Home)
					{
						score = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home) - _homeRunScore;
						// Calls with a final true argument receive the counting value for the
						// offense. Calls with false receive the true totals for both teams, so
						// only one set animates.
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((uint) score, true, true);
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false, true);
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true, false);
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false, false);
					}
					else
					{
						// Away team on offense: the away entry counts up and the home entry shows
						// its real total.
						score = ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away) - _homeRunScore;
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true, true);
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((uint) score, false, true);
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true, false);
						UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false, false);
					}
					
					// Once all home-run runs have been shown, the countdown stops and the updater
					// closes one second later through OnUpdaterScoreTimerFinished.
					if (_homeRunScore == 0)
					{
						_updateCutsceneScore = false;
						_scoreUpdateDelay = 0f;
						_currentScoreUpdateDelay = 0f;
						_closeScoreUpdaterTask = new TaskSequence(
                		new TimerTask(kGameEventDelay, true),
                		new DelegateTask(() => OnUpdaterScoreTimerFinished()));
					}
					else
					{
						// Only the accumulated time resets. The next step waits another full
						// _scoreUpdateDelay.
						_currentScoreUpdateDelay = 0f;
					}
				}
			}
			// The online banner closes when its timer runs out. The timer is forced to zero on the
			// scoreboard camera, or on the fielding camera while the game is still running, so the
			// banner never covers those views.
			if (_onlineGameEventIsDisplayed)
			{
				_displayTimer -= aDeltaTime;
				
				if ((!ManagerSingleton<BallGameModel>.Instance.IsGameOver && ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding) ||
					ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Scoreboard)
				{
					_displayTimer = 0f;
				}
				
				if (_displayTimer <= 0f)
				{
					UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventVisibility(false);
					_onlineGameEventIsDisplayed = false;
				}
			}
			// Re-asserted every frame because other code may hide the minimap while the fielding
			// camera is active.
			if (_basesVisibilityTracking)
			{
				UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility(true);
			}

			// Listen to batter bunt event
			if ((ManagerSingleton<BallGameModel>.Instance.CurrentBatter != null) && (ManagerSingleton<BallGameModel>.Instance.CurrentBatter.BatterController != null))
			{
				// When the current batter's controller changes, the old OnSetState subscription is
				// removed, the bunt state resets to Idle and the new controller is subscribed.
				// That keeps exactly one controller feeding OnSetBatterState.
				if (_cachedBatterController == null || _cachedBatterController != ManagerSingleton<BallGameModel>.Instance.CurrentBatter.BatterController)
				{
					if (_cachedBatterController != null)
					{
						_cachedBatterController.OnSetState -= OnSetBatterState;
					}
					_cachedBatterController = ManagerSingleton<BallGameModel>.Instance.CurrentBatter.BatterController;
					UIScreenFactory.HUDMenuViewInstance.SetBuntState(BattingState.Idle);
					ManagerSingleton<BallGameModel>.Instance.CurrentBatter.BatterController.OnSetState += OnSetBatterState;
				}
			}
		}
		/// <summary>
		/// Asks the model for a disconnection forfeit only while the game is still running. A game
		/// that is already over is left as is.
		/// </summary>
		protected void HandleForfeit(bool forceForfeit)
		{
			if (ManagerSingleton<BallGameModel>.Instance.GameOverType == BallGameModel.eGameOverType.GameIsNotOver)
			{
				ManagerSingleton<BallGameModel>.Instance.ForceForfeit(BallGameModel.eForfeitType.Disconnected, forceForfeit);
			}
		}
		/// <summary>
		/// Coroutine that polls an InternetAccessCheckTask once per frame until it stops running. A
		/// failed check or a signed-out main user leads to the need-online-service popup; otherwise
		/// the ranked session-disconnected popup is shown.
		/// </summary>
		private IEnumerator ValidateOnlineConnection()
		{
			bool xboxnetworkcheck = true;
			
			InternetAccessCheckTask task = new InternetAccessCheckTask();
			
			while (task.Execute(Time.deltaTime) == Task.Status.Running)
				yield return null;
			// Failure is read from the task's Status after the loop, not from the value Execute
			// returned last.
			if (task.Status == Task.Status.Failed)
			{
				xboxnetworkcheck = false;
			}
			xboxnetworkcheck &= Core.IsUserSignedIn((uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
			
			PopupTransitionMap.ePopupTransition popupToDisplay = xboxnetworkcheck ? PopupTransitionMap.ePopupTransition.RankedSessionDisconnected : PopupTransitionMap.ePopupTransition.NeedAccesToOnlineService;
			DisplayPopUp(popupToDisplay);

			yield break;
		}
		/// <summary>
		/// Requests the popup context transition with this context's user data and hands it to the
		/// popup feedback component. That component later reports the result through
		/// OnPopupFeedback.
		/// </summary>
		protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
		{
			GFContextLib.GFContextMgr.ContextTransition transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().
					RequestContextTransition(1u, (uint)popupType, Context.UserData, true);
				((MenuContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupType);
		}
		
		/// <summary>
		/// Handles the user's answer to the disconnection and session popups. The forfeit cases end
		/// the boot and pause contexts, unpause the simulation and forfeit: forced for a lost
		/// ranked session, unforced when the opponent or the friendly link dropped. Unavailable
		/// friendly sessions return to the main menu instead.
		/// </summary>
		protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
		{
			switch (transitionId)
			{
				case PopupTransitionMap.ePopupTransition.UserLoseRankedSession:
				{
					// Clear BootContext for popup
					ManagerSingleton<BootManager>.Instance.ForceContextEnd();
					// Remove PauseMenu separately (we couldn't use standard flow here because of the Boot stack composition)
					ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().PreviousContextUid = 0u;
					ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextEnd();
					// Unpaused before HandleForfeit, so the forfeit is requested with the
					// simulation running again.
					ManagerSingleton<SimulationManager>.Instance.SetPause(false);
					HandleForfeit(true);
				}
				break;
				case PopupTransitionMap.ePopupTransition.RankedSessionLostByOpponent:
				case PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionInGame:
				{
					// Clear BootContext for popup
					ManagerSingleton<BootManager>.Instance.ForceContextEnd();
					// Remove PauseMenu separately (we couldn't use standard flow here because of the Boot stack composition)
					ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().PreviousContextUid = 0u;
					ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextEnd();
					ManagerSingleton<SimulationManager>.Instance.SetPause(false);
					HandleForfeit(false);
					break;
				}
				case PopupTransitionMap.ePopupTransition.FriendlySessionUnavailable:
				case PopupTransitionMap.ePopupTransition.FriendlySessionUnavailableAutoDecline:
				{	
					ManagerSingleton<BootManager>.Instance.ForceContextEnd();
					// Remove PauseMenu separately (we couldn't use standard flow here because of the Boot stack composition)
					ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().PreviousContextUid = 0u;
					ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().RequestContextEnd();
					// The game phase is set to the loading screen before the transition to the
					// main menu play context is requested.
					ManagerSingleton<GlobalData>.Instance.GamePhase = eGamePhase.LOADING_SCREEN;
					ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, device, true);
				}
				break;
			}
		}
		
		/// <summary>
		/// Pairs with ReactivateInputs. In Exhibition mode the simulation's pause menu flag follows
		/// input deactivation, on top of the base behaviour.
		/// </summary>
		protected override void DeactivateInputs()
		{
			base.DeactivateInputs();
			if (GlobalData.GameSetup.GameMode == eGameMode.Exhibition)
			{
				// Exhibition mode the players are guess of their device, not connected to the session
				// So we need to force DI update to avoid player to get DI Lost Popup...
				ManagerSingleton<SimulationManager>.Instance.SetPauseMenu(true);
			}
		}
		
		protected override void ReactivateInputs()
		{
			base.ReactivateInputs();
			if (GlobalData.GameSetup.GameMode == eGameMode.Exhibition)
			{
				ManagerSingleton<SimulationManager>.Instance.SetPauseMenu(false);
			}
		}
		
		/// <summary>
		/// Adds nothing to the base handling.
		/// </summary>
		protected override void GenericConnectedToServer()
		{
			base.GenericConnectedToServer();
		}
		
		private void OnCutsceneCameraChange(bool aEnable)
		{
			UIScreenFactory.HUDMenuViewInstance.EnableHudCutscene(aEnable);
		}

		/// <summary>
		/// A pickoff attempt hides the pitcher and base runner callouts and the debug substitution
		/// text.
		/// </summary>
		private void OnPickOffIntent(eThrowLocation loc)
		{
			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetFirstBaseRunnerCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetSecondBaseRunnerCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetThirdBaseRunnerCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.HideDebugSubPitcherText();
		}
		
		/// <summary>
		/// The cutoff button is updated only while a fielder holds the ball and it has not been
		/// thrown. It is visible exactly when the model reports a cutoff fielder.
		/// </summary>
		private void OnFielderIsCutoff(Fielder fielder)
		{
			if (!(ManagerSingleton<BallGameModel>.Instance.Baseball.IsThrown) &&
				ManagerSingleton<BallGameModel>.Instance.Baseball.Owner != null)
			{
				UIScreenFactory.HUDMenuViewInstance.SetCutoffButtonVisibility(fielder != null);
			}
		}
		
		/// <summary>
		/// Rebuilds the HUD for the new camera mode. Every mode change hides callouts and records
		/// whether fielding tracking is active. Fielding hides the player panels and turns on the
		/// off-screen runner tracker. Scoreboard and home-run modes hide all controls and panels.
		/// Bat mode, outside a home-run sequence, brings the score panel back.
		/// </summary>
		private void OnCameraModeChanged(CameraMode mode)
		{
			_basesVisibilityTracking = (mode == CameraMode.Fielding);

			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetFirstBaseRunnerCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetSecondBaseRunnerCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetThirdBaseRunnerCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.HideDebugSubPitcherText();

			if (mode == CameraMode.Fielding)
			{
				// Once the play is in the field, the strikeout display no longer needs to be
				// protected from play-reset counter resets.
				_recentStrikeout = false;

				UIScreenFactory.HUDMenuViewInstance.SetScorePanelState(HUDVariables.eScorePanelState.Default);
				UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(
					HUDVariables.eAnimationControllerType.CurrentBatterPanel,
					HUDVariables.eAnimationList.Hidden);
				UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(
					HUDVariables.eAnimationControllerType.CurrentPitcherPanel,
					HUDVariables.eAnimationList.Hidden);

				// Applies a focus change that arrived before the fielding camera was active.
				if (_currentFocusFielder != null)
				{
					UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder(_currentFocusFielder);
					_currentFocusFielder = null;
				}

				// RUNNER OFF SCREEN CAMERA TRACKING
				UIScreenFactory.HUDMenuViewInstance.ToggleOffScreenCameraTracker(true);
				UIScreenFactory.HUDMenuViewInstance.SetMinimapMobileInputVisibility(true);
			}
			else if (mode == CameraMode.Scoreboard || mode == CameraMode.HomeRunSequence)
			{
				UIScreenFactory.HUDMenuViewInstance.HideAllControls();
				UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(
					HUDVariables.eAnimationControllerType.ScorePanel,
					HUDVariables.eAnimationList.Hidden);
				UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(
					HUDVariables.eAnimationControllerType.CurrentBatterPanel,
					HUDVariables.eAnimationList.Hidden);
				UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(
					HUDVariables.eAnimationControllerType.CurrentPitcherPanel,
					HUDVariables.eAnimationList.Hidden);

				// RUNNER OFF SCREEN CAMERA TRACKING
				UIScreenFactory.HUDMenuViewInstance.ToggleOffScreenCameraTracker(false);
			}
			else if (mode == CameraMode.Bat && ManagerSingleton<BallGameModel>.Instance.IsHomeRunSequencePlaying == false)
			{
				UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility(false, _justHitHomeRun);
				UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(true);
				UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(
					HUDVariables.eAnimationControllerType.ScorePanel,
					HUDVariables.eAnimationList.ScorePanelIn);


				// RUNNER OFF SCREEN CAMERA TRACKING
				UIScreenFactory.HUDMenuViewInstance.ToggleOffScreenCameraTracker(false);
			}
			
			// The scoreboard overlay is shown exactly when the camera is in Scoreboard mode.
			SetHudScoreBoardVisibility(mode == CameraMode.Scoreboard);

			// Outside fielding the minimap is hidden here. In fielding, Run keeps it visible.
			if (mode != CameraMode.Fielding)
			{
				UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility(false);
			}
		}
		/// <summary>
		/// Projects each base's world position to screen space. It returns false as soon as one
		/// base is inside the 20-pixel border or off screen. Example: on a 1920×1080 screen, x must
		/// lie within 20..1900 and y within 20..1060 for every base.
		/// </summary>
		private bool AllBasesVisible()
		{
			Camera cam = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);

			Vector3 position;
			for (int i = 0; i < (int)eBaseType.ke_Count; ++i)
			{
				position = cam.WorldToScreenPoint(ManagerSingleton<BallGameModel>.Instance.Bases[i].transform.position);

				if ((position.x < kBaseDeltaPosition) || (position.x > (Screen.width - kBaseDeltaPosition)) || (position.y < kBaseDeltaPosition) || (position.y > Screen.height - kBaseDeltaPosition))
				{
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Decides the side cameras after a play reset or a change in fielding mode. The first-base
		/// (right) and third-base (left) cameras are on when a runner occupies that base and
		/// fielding mode is off. The debug toggles can force either one on.
		/// </summary>
		private void UpdateFieldingMode(bool enabled)
		{
			bool cameraEnabled = false;
			 
			cameraEnabled = ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_FirstBase) && !enabled;
			cameraEnabled |= firstBaseCameraAlwaysVisible;
			SetRightSideCameraVisibility(cameraEnabled);

			cameraEnabled = ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_ThirdBase) && !enabled;
			cameraEnabled |= thirdBaseCameraAlwaysVisible;
			SetLeftSideCameraVisibility(cameraEnabled);
		}
		
		/// <summary>
		/// Mirrors the camera manager's side camera state in the HUD: third base maps to the left
		/// view, first base to the right.
		/// </summary>
		private void OnSideCameraChange(bool first, bool third)
		{
			UIScreenFactory.HUDMenuViewInstance.SetLeftSideCameraVisibility(third);
			UIScreenFactory.HUDMenuViewInstance.SetRightSideCameraVisibility(first);
		}
		
		/// <summary>
		/// forceDelay is not used. Only the enabled flag feeds UpdateFieldingMode.
		/// </summary>
		private void OnFieldingModeEnabled(bool enabled, float forceDelay)
		{
			UpdateFieldingMode(enabled);
		}
		
		/// <summary>
		/// Updates the out count. For outs other than strikeouts it queues a message chosen by the
		/// number of outs on the play: 1 gives Out, 2 DoublePlay, 3 TriplePlay, anything else None.
		/// Strikeouts get their OUT text from the strike-count path instead.
		/// </summary>
		private void OnOut(Runner runner, eOutType outType, int playOutCount)
		{
			UIScreenFactory.HUDMenuViewInstance.SetOutCount(ManagerSingleton<BallGameModel>.Instance.Outs);

			if (outType != eOutType.StrikeOut)
			{
				UILocalization.LocalizedMessage message;
				
				switch (playOutCount)
				{
					case (1):
						message = UILocalization.LocalizedMessage.Out;
						break;
					case (2):
						message = UILocalization.LocalizedMessage.DoublePlay;
						break;
					case (3):
						message = UILocalization.LocalizedMessage.TriplePlay;
						break;
					default:
						message = UILocalization.LocalizedMessage.None;
						break;
				}
				
				// Runs on GlobalData's MonoBehaviour, and DelayOutMessage waits for any out
				// message already playing before showing this one.
				ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayOutMessage(message));
			}

			// Recorded for OnPlayReset and the view. Any other out type clears the strikeout
			// protection.
			_recentStrikeout = (outType == eOutType.StrikeOut);
			UIScreenFactory.HUDMenuViewInstance.RecentOutType = outType;
		}
		
		private void OnSafeCall(Runner runner, eBaseType baseType)
		{
			DisplayMessage(UILocalization.LocalizedMessage.Safe, GameEventLine.eEventLine1, kGameEventDelay);
		}
		
		/// <summary>
		/// Refreshes both team scores and the updater. Home-run runs outside demo mode go to the
		/// countdown. Any positive qty adds steps and opens the updater. Example: a two-run single
		/// moves _moreRunsScored from -1 to 1, which produces two one-second steps before the
		/// close.
		/// </summary>
		private void OnRuns(int qty)
		{
			//Check for home run, for cut scene animation not first time (it's already set from play reset)
			//If on demo do not do animation
			if(ManagerSingleton<BallGameModel>.Instance.IsBallHomeRun == true 
			   && ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo )
			{
				_homeRunScore += qty;
				_justHitHomeRun = true;
			}
			
			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true);
			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false);

			UIScreenFactory.HUDMenuViewInstance.SetUpdaterAllTeamRunScore();

			// A zero qty only refreshes the displayed scores and does not open the updater.
			if (qty > 0)
			{
				_moreRunsScored += qty;
				ShowScoreUpdater();
			}
		}
		
		/// <summary>
		/// Opens the home-run sequence popup context for the main user's device. It falls back to
		/// Device.Invalid when there is no session or main user.
		/// </summary>
		private void OnPlayHomeRunSequence()
		{
			GameFramework.Device device = GameFramework.Device.Invalid;
			Session s = ManagerSingleton<GlobalData>.Instance.Session;
			if (s != null)
			{
				User user = s.MainUser;
				if (user != null)
				{
					device = user.Device;
				}
			}

			ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(
				(uint)PopupFlowContextMgr.ContextUid.eHomeRunSequencePopupContext,
				0,
				device,
				true);
		}
		
		/// <summary>
		/// Any throw hides the cutoff button, since the chance to cut the throw has passed.
		/// </summary>
		private void OnBallThrown(eThrowLocation throwLocation, eThrowType throwType)
		{
			UIScreenFactory.HUDMenuViewInstance.SetCutoffButtonVisibility(false);
		}
		
		/// <summary>
		/// Shows pitch results on the two event lines and updates the pitch speed readout. Non-ball
		/// pitches with data carry a speed prefix such as "93 " (from a HUDSpeed of 92.6) with the
		/// miles-per-hour suffix. Balls, or pitches without data, get an empty prefix and no
		/// suffix.
		/// </summary>
		private void OnStrikeCount(eStrikeCountChange change, bool foul, PitchData pitchData)
		{
			uint strikeCount = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes;
			UILocalization.LocalizedMessage message, message2;
			
			string prefixData = string.Empty;
			UILocalization.LocalizedMessage suffixData = UILocalization.LocalizedMessage.MilesPerHour;
			// Balls never show a speed, even when pitchData is present.
			if (change != eStrikeCountChange.Ball && pitchData != null)
			{
				prefixData = string.Format("{0} ", Mathf.RoundToInt(pitchData.HUDSpeed));
			}
			else
			{
				suffixData = UILocalization.LocalizedMessage.None;
			}

			switch (change)
			{
				case (eStrikeCountChange.Ball):
					message = UILocalization.LocalizedMessage.Ball;
					DisplayMessage(message, GameEventLine.eEventLine1, kGameEventDelay);
					DisplayMessage(prefixData, suffixData, GameEventLine.eEventLine2, kGameEventDelay);
					break;
				case (eStrikeCountChange.Strike):
					if (foul)
					{
						message = UILocalization.LocalizedMessage.Foul;

						message2 = UILocalization.LocalizedMessage.Strike;

						// A foul counted as a strike that still reaches three strikes schedules
						// the OUT text, but does not set the strikeout panel state or the K box.
						if (strikeCount == 3u)
						{
						    _strikeOutWalkTask = new TaskSequence(
                                    new TimerTask(kStrikeOutDelay, true),
                                    new DelegateTask(() => OnOutTypeTextFinished()));
						}
					
						DisplayMessage(message2, GameEventLine.eEventLine2, kGameEventDelay);
					}
					else
					{
						DisplayMessage(prefixData, suffixData, GameEventLine.eEventLine2, kGameEventDelay);
						message = UILocalization.LocalizedMessage.Strike;

						// A third strike puts the score panel into the StrikeOut state. OUT
						// appears 1.075 s later, and the panel box refreshes at 3 s, which also
						// clears _recentStrikeout.
						if (strikeCount == 3u)
						{
							UIScreenFactory.HUDMenuViewInstance.SetScorePanelState(HUDVariables.eScorePanelState.StrikeOut);
							
						    _strikeOutWalkTask = new TaskSequence(
                                    new TimerTask(kStrikeOutDelay, true),
                                    new DelegateTask(() => OnOutTypeTextFinished()));
							
						    _kBoxTask = new TaskSequence(
							        new TimerTask(kKboxDelay, true),
							        new DelegateTask(() => OnStrikeOutTimerFinished()));
						}

					}
					DisplayMessage(message, GameEventLine.eEventLine1, kGameEventDelay);
					break;
				case (eStrikeCountChange.None):
					if (foul)
					{
						message = UILocalization.LocalizedMessage.Foul;
						DisplayMessage(message, GameEventLine.eEventLine1, kGameEventDelay);
					}
					break;

			}
			//Update PitchSpeed
			UIScreenFactory.HUDMenuViewInstance.SetPitchSpeed(prefixData, suffixData);

			//Resetting the panel timer ... if no timer
			if (_scorePanelPitchSpeedTask == null)
			{
				// Armed only when no timer is pending, so quick pitches do not push it back. After
				// 1.5 s OnPitchSpeedTimerFinished redraws the ball/strike counters from the
				// current at-bat.
				_scorePanelPitchSpeedTask = new TaskSequence(
				new TimerTask(kPitchSpeedTextDelay, true),
				new DelegateTask(() => OnPitchSpeedTimerFinished()));

			}
		}
		
		/// <summary>
		/// Leaves for the post-game stats context on the main user's device, or Device.Invalid when
		/// there is none.
		/// </summary>
		private void OnLeaveGame()
		{
			GameFramework.Device device = GameFramework.Device.Invalid;
			Session s = ManagerSingleton<GlobalData>.Instance.Session;
			if (s != null)
			{
				User user = s.MainUser;
				if (user != null)
				{
					device = user.Device;
				}
			}
			
			// In a connected ranked match, the status is set to NormalGameOver before the match
			// stops. Run then takes its reset branch instead of showing a disconnection popup when
			// the connection drops.
			if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked && MultiplayerManager.IsConnected)
			{
				GlobalData.DisconnectionStatus = GlobalData.eDisconnectionStatus.NormalGameOver;
				ManagerSingleton<MultiplayerManager>.Instance.StopRankedMatch();
			}

			ContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition((uint)GameFlowContextMgr.ContextUid.ePostGameStatsContext, 0, device, true);
		}
		
		/// <summary>
		/// Resets per-play HUD state: focus, cutoff button, mobile input. For a new batter it
		/// refreshes the batter panel and zeroes the counters unless a strikeout display is still
		/// up. For a new half inning it shows the pitcher panel. It then refreshes the score panel
		/// and the side cameras.
		/// </summary>
		private void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			_ballHasBeenCaught = false;
			_currentFocusFielder = null;
			UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder(null);
			UIScreenFactory.HUDMenuViewInstance.SetCutoffButtonVisibility(false);

			// Stored so OnPlayStarted can show the pitcher panel again at the first pitch of the
			// half inning.
			_newHalfInningOnLastPlayReset = newHalfInning;

			if (newBatter)
			{
				// Reuses the substitution path to load the new batter's panel and bunt control
				// side.
				OnBatterSubstitution();

				if (!_recentStrikeout)
				{
					UIScreenFactory.HUDMenuViewInstance.SetBatterBallScore(0);
					UIScreenFactory.HUDMenuViewInstance.SetBatterStrikeScore(0);

					// The pending pitch speed timer is dropped so it cannot rewrite the counters
					// after they are zeroed.
					_scorePanelPitchSpeedTask = null;
					UIScreenFactory.HUDMenuViewInstance.UpdateBatterBallStrikeScore();
				}
			}

			_walkOrHBP = false;
			UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(true);

			if (newHalfInning)
			{
				SetCurrentPitcherInformations();
				UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(true);

				_pitcherPanelTask = new TaskSequence(
                    new TimerTask(kPitcherPanelDelay, true),
                    new DelegateTask(() => OnPitcherTimerFinished()));
			}

			UIScreenFactory.HUDMenuViewInstance.SetScorePanelVisibility(true);
			UIScreenFactory.HUDMenuViewInstance.UpdateScorePanelBox();

			UpdateFieldingMode(false);
		}
		
		/// <summary>
		/// Rebuilds the HUD for a game restored from saved progress. Ball and strike counts come
		/// from the saved at-bat info unless a strikeout display is active, and the batter and
		/// pitcher panels are shown with their hide timers.
		/// </summary>
		private void OnRestoreInProgressGame()
		{
			_ballHasBeenCaught = false;
			_currentFocusFielder = null;
			UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder(null);
			// Read before it is cleared a few lines below, so a walk or HBP recorded before the
			// restore still sets the Bases panel state.
			if(_walkOrHBP)
			{
				UIScreenFactory.HUDMenuViewInstance.SetScorePanelState(HUDVariables.eScorePanelState.Bases);
			}
			

			OnBatterSubstitution();

			if (!_recentStrikeout)
			{
				UIScreenFactory.HUDMenuViewInstance.SetBatterBallScore(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveGameInProgress.AtBatInfo.AtBatBalls);
				UIScreenFactory.HUDMenuViewInstance.SetBatterStrikeScore(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveGameInProgress.AtBatInfo.AtBatStrikes);

				_scorePanelPitchSpeedTask = null;
				UIScreenFactory.HUDMenuViewInstance.UpdateBatterBallStrikeScore();
			}

			_walkOrHBP = false;
			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(true);
			_batterPanelTask = new TaskSequence(
				new TimerTask(kBatterPanelDelay, true),
				new DelegateTask(() => OnBatterTimerFinished()));
			UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(true);

			SetCurrentPitcherInformations();
			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(true);
			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(true);
			_batterPanelTask = new TaskSequence(
				                    new TimerTask(kBatterPanelDelay, true),
				                    new DelegateTask(() => OnBatterTimerFinished()));
			
			_pitcherPanelTask = new TaskSequence(
                    new TimerTask(kPitcherPanelDelay, true),
                    new DelegateTask(() => OnPitcherTimerFinished()));
			
			UpdateFieldingMode(false);
		}
		
		/// <summary>
		/// In ranked games, shows the auto-pitch warning when the defending user's automatic pitch
		/// count has reached the trigger and their offense-on-last-pitch flag is set. The flag is
		/// then cleared. Example: with a trigger of 3, the third automatic pitch with the flag set
		/// shows the warning.
		/// </summary>
		private void OnPlayStarted()
		{
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			if (gameSetup.GameMode == eGameMode.Ranked)
			{
			    PlayingUser playingUserDefense = gameSetup.GetPlayingUserDefense();
			    int numberPitch = gameSetup.GetUserAutomaticPitchNumber(playingUserDefense);
				
				if ((numberPitch >= ManagerSingleton<BallGameModel>.Instance.RankConstants.AutomaticPitchWarningTrigger) &&
					gameSetup.GetOffenseOnLastPitch(playingUserDefense))
				{
					OnAutomaticPitchWarning();
				}

				// Cleared at every ranked play start, so the warning can fire at most once until
				// something sets the flag again.
				gameSetup.SetOffenseOnLastPitch(playingUserDefense, false);
			}

			if (_newHalfInningOnLastPlayReset)
			{
				SetCurrentPitcherInformations();
				UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(true);

				_pitcherPanelTask = new TaskSequence(
                    new TimerTask(kPitcherPanelDelay, true),
                    new DelegateTask(() => OnPitcherTimerFinished()));

				_newHalfInningOnLastPlayReset = false;
			}

			// The stamina check is skipped while a home-run sequence plays.
			if (!ManagerSingleton<BallGameModel>.Instance.IsHomeRunSequencePlaying)
			{
				UIScreenFactory.HUDMenuViewInstance.CheckPitcherStamina();
			}
		}
		
		/// <summary>
		/// Chooses the event line message. Home runs show none here, and a hit-by-pitch counts only
		/// when the batter did not swing. In connected multiplayer, non-observers send the event to
		/// the other peers. Walks and HBPs refresh the side cameras as if fielding mode were on.
		/// </summary>
		private void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
		{
			UILocalization.LocalizedMessage message = UILocalization.LocalizedMessage.None;
			switch (offenseEvent)
			{
				case eOffenseEvent.HomeRun:
					break;
				case eOffenseEvent.GroundRuleDouble:
					message = UILocalization.LocalizedMessage.GroundRuleDouble;
					break;
				case eOffenseEvent.Walk:
					message = UILocalization.LocalizedMessage.Walk;
					_walkOrHBP = true;
					break;
				case eOffenseEvent.HitByPitch:
					if (!ManagerSingleton<BallGameModel>.Instance.CurrentBatter.Swung)
					{
						message = UILocalization.LocalizedMessage.HitByPitch;
						_walkOrHBP = true;
					}
					break;
				default:
					message = UILocalization.LocalizedMessage.None;
					break;
			}

			// Observers never send, so each event is broadcast only by a peer that runs the play.
			// When the current batter is null, swung is sent as false.
			if (IsMultiplayer && !ManagerSingleton<CameraManager>.Instance.IsNetworkObserver && MultiplayerManager.IsConnected)
			{
				if (ManagerSingleton<BallGameModel>.Instance.CurrentBatter != null)
				{
					// SEND RPC
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC("OnOffenseEventUpdate", RPCMode.Others,
					                                                      new object[]
					                                                      {(int) offenseEvent, (int) runnersOnBase,
						                                                      ManagerSingleton<BallGameModel>.
							                                                      Instance.CurrentBatter.Swung});
				}
				else
				{
					// SEND RPC
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC("OnOffenseEventUpdate", RPCMode.Others,
					                                                      new object[]
					                                                      {(int) offenseEvent, (int) runnersOnBase, false});
				}
			}

			if (message != UILocalization.LocalizedMessage.None)
			{
				DisplayMessage(message, GameEventLine.eEventLine1, kGameEventDelay);
			}
			
			// Passing true to UpdateFieldingMode hides the side cameras unless the debug toggles
			// force them on.
			if (offenseEvent == eOffenseEvent.HitByPitch || offenseEvent == eOffenseEvent.Walk)
			{
				UpdateFieldingMode(true);
			}
		}

		/// <summary>
		/// RPC target whose name must match the string sent in OnOffenseEvent. It only mirrors the
		/// _walkOrHBP flag and shows no message, using the sender's swing flag for the HBP rule.
		/// </summary>
		public void OnOffenseEventUpdate(int offenseEvent, int runnersOnBase, bool hasBatterSwung)
		{
			switch ((eOffenseEvent) offenseEvent)
			{
				case eOffenseEvent.Walk:
					_walkOrHBP = true;
					break;
				case eOffenseEvent.HitByPitch:
					if (!hasBatterSwung)
					{
						_walkOrHBP = true;
					}
					break;
			}
		}
		
		/// <summary>
		/// During fielding, an overthrow shows the minimap input in its second variant and the
		/// change-fielder button.
		/// </summary>
		private void OnOverthrow(eThrowLocation throwLocation, Vector3 ballVelocity)
		{
			if (_basesVisibilityTracking)
			{
				UIScreenFactory.HUDMenuViewInstance.SetMinimapMobileInputVisibility(true, true);
				UIScreenFactory.HUDMenuViewInstance.SetChangeFielderButtonVisibility(true);
			}
		}
		
		/// <summary>
		/// After a catch in a live inning, the minimap input is refreshed during fielding. The
		/// cutoff button appears when the catcher is an outfielder, a cutoff fielder exists and the
		/// catcher is not under AI control.
		/// </summary>
		private void OnBallCaught(Fielder ballCatcher)
		{
			_ballHasBeenCaught = true;
			
			if (_inningHasEnded == false)
			{
				if (_basesVisibilityTracking)
				{
					UIScreenFactory.HUDMenuViewInstance.SetMinimapMobileInputVisibility(true, true);
				}

				bool cutoffFielderAvailable = !ballCatcher.IsInfielder() &&
				                              ManagerSingleton<BallGameModel>.Instance.IsThereACutoffFielder();
				bool cutoffOnStartPlay = (ballCatcher.FielderController.AiMode == false);
				if (cutoffFielderAvailable && cutoffOnStartPlay)
				{
					UIScreenFactory.HUDMenuViewInstance.SetCutoffButtonVisibility(true);
				}
			}
		}	
		
		/// <summary>
		/// Reloads the batter panel with the first-time flag logic and sets the bunt control side
		/// from the current at-bat.
		/// </summary>
		private void OnBatterSubstitution()
		{
			SetCurrentBatterInformations(true);
			SetCurrentBatterInformationsSide();
		}
		
		/// <summary>
		/// Refreshes the pitcher panel and restarts its 4-second hide timer. If the simulation is
		/// paused, showing the panel waits until OnPauseChanged. The bunt side and the stamina
		/// warning icon are also reset.
		/// </summary>
		private void OnPitcherSubstitution(bool forcedSubstitution)
		{
			SetCurrentPitcherInformations();

			if (ManagerSingleton<SimulationManager>.Instance.IsPaused == true)
			{
				_showPitcherInfoAfterPause = true;
			}
			else
			{
				UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(true);
			}

			_pitcherPanelTask = new TaskSequence(
                    new TimerTask(kPitcherPanelDelay, true),
                    new DelegateTask(() => OnPitcherTimerFinished()));
			
			SetCurrentBatterInformationsSide();

			UIScreenFactory.HUDMenuViewInstance.ResetPitcherStaminaWarningIcon();
		}
		
		/// <summary>
		/// Only an unpause matters, and only when a pitcher substitution was deferred during the
		/// pause.
		/// </summary>
		private void OnPauseChanged(bool pause, bool comeFromPauseMenu)
		{
			if (pause == false)
			{
				if (_showPitcherInfoAfterPause == true)
				{
					_showPitcherInfoAfterPause = false;
					UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(true);
				}
			}
		}
		
		/// <summary>
		/// A pitch start hides the pitcher and runner callouts, like a pickoff attempt.
		/// </summary>
		private void OnPitchStarted()
		{
			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetFirstBaseRunnerCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetSecondBaseRunnerCalloutVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetThirdBaseRunnerCalloutVisibility(false);
		}
		
		/// <summary>
		/// At the end of a half inning, hides the minimap and side cameras and drops the strikeout
		/// state. _inningHasEnded keeps late catches from touching the HUD until
		/// OnHalfInningChanged.
		/// </summary>
		private void OnHalfInningOver()
		{
			_inningHasEnded = true;

			UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility(false);

			_recentStrikeout = false;
			//camera
			SetRightSideCameraVisibility(false);
			SetLeftSideCameraVisibility(false);
			SetCutsceneCameraVisibility(false);
		}

		private void OnHalfInningChanged()
		{
			_inningHasEnded = false;

			UIScreenFactory.HUDMenuViewInstance.SetOutCount(ManagerSingleton<BallGameModel>.Instance.Outs);
			// The model's inning is zero-based, so 1 is added for display. The second argument is
			// true for the top half.
			UIScreenFactory.HUDMenuViewInstance.SetInningCount(ManagerSingleton<BallGameModel>.Instance.Inning + 1, 
				 (ManagerSingleton<BallGameModel>.Instance.InningSide == InningSide.Top));
		}
		
		private void SetHudScoreBoardVisibility(bool isVisible)
		{
			UIScreenFactory.HUDMenuViewInstance.SetScoreBoardVisibility(isVisible);
		}
		
		/// <summary>
		/// Ranked forfeits explain the result unless this peer is a network observer. The minimap
		/// is then hidden and the score updater is hidden after 1.5 s.
		/// </summary>
		private void OnGameOver(TeamSide side, BallGameModel.eForfeitType forfeitType)
		{
			if (GlobalData.GameSetup.GameMode == eGameMode.Ranked && forfeitType != BallGameModel.eForfeitType.NotForfeit && 
			    !ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver)
			{
				DisplayExplainingForfeitEnding(side,forfeitType);
			}
			
			UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetMinimapMobileInputVisibility(false);

			ManagerSingleton<GlobalData>.Instance.StartCoroutine(DelayHideScoreUpdater());
		}
		
		/// <summary>
		/// Shows the ranked forfeit banner for its configured display time. Disconnection forfeits
		/// show nothing. For auto-pitch or pause-time forfeits, each message is Winner or Loser
		/// depending on whether the winning side is the offense or the defense. Any other forfeit
		/// type sends None messages.
		/// </summary>
		public void DisplayExplainingForfeitEnding(TeamSide winningSide, BallGameModel.eForfeitType forfeitType)
		{
			if (forfeitType != BallGameModel.eForfeitType.Disconnected)
			{
				UILocalization.LocalizedMessage messagePlayer = UILocalization.LocalizedMessage.None;
				UILocalization.LocalizedMessage messageOpponent = UILocalization.LocalizedMessage.None;
				
				
				// Equals winningSide when it is Away and Home for every other value.
				TeamSide positiontoScoreUpdater = (winningSide == TeamSide.Away) ? TeamSide.Away : TeamSide.Home;
				 
				if (forfeitType == BallGameModel.eForfeitType.ExceedAutomaticPitchLimit)
				{
					messagePlayer = (winningSide == ManagerSingleton<BallGameModel>.Instance.GetOffenseSide()) ? UILocalization.LocalizedMessage.AutoPitchForfeit_Winner :UILocalization.LocalizedMessage.AutoPitchForfeit_Loser;
					messageOpponent = (winningSide == ManagerSingleton<BallGameModel>.Instance.GetDefenseSide()) ? UILocalization.LocalizedMessage.AutoPitchForfeit_Winner : UILocalization.LocalizedMessage.AutoPitchForfeit_Loser;
				}
				
				if (forfeitType == BallGameModel.eForfeitType.ExceedPauseTimerLimit)
				{
					messagePlayer = (winningSide == ManagerSingleton<BallGameModel>.Instance.GetOffenseSide()) ? UILocalization.LocalizedMessage.PauseTimeForfeit_Winner :UILocalization.LocalizedMessage.PauseTimeForfeit_Loser;
					messageOpponent = (winningSide == ManagerSingleton<BallGameModel>.Instance.GetDefenseSide()) ? UILocalization.LocalizedMessage.PauseTimeForfeit_Winner: UILocalization.LocalizedMessage.PauseTimeForfeit_Loser;
				}
				
				
				UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventMessage(messagePlayer, messageOpponent, positiontoScoreUpdater);
				UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventVisibility(true);
				_displayTimer = ManagerSingleton<BallGameModel>.Instance.RankConstants.ForfeitMessageDisplayTime;
				_onlineGameEventIsDisplayed = true;

			}
		}
		
		/// <summary>
		/// Coroutine started from OnGameOver. It waits 1.5 s and hides both score-updater variants.
		/// </summary>
		private IEnumerator DelayHideScoreUpdater()
		{
			yield return new WaitForSeconds(kPitchSpeedTextDelay);
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility(false, false);
		}
		
		/// <summary>
		/// Shows the infield fly call for one second. The accompanying task ends with an empty
		/// delegate.
		/// </summary>
		private void OnInfieldFly()
		{
			DisplayMessage(UILocalization.LocalizedMessage.InFieldFly, GameEventLine.eEventLine1, kGameEventDelay);

			_infieldFlyTask = new TaskSequence(
			                    new TimerTask(kGameEventDelay, true),
			                    new DelegateTask(() => { }));
		}
		
		/// <summary>
		/// Ranked warning banner tied to the defending team side. Run hides it when _displayTimer
		/// runs out.
		/// </summary>
		private void OnAutomaticPitchWarning()
		{
			UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventMessage(UILocalization.LocalizedMessage.AutoPitchWarning,
				ManagerSingleton<GlobalData>.Instance.GameSetup.GetDefenseTeamSide());
			UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventVisibility(true);
			
			_displayTimer = ManagerSingleton<BallGameModel>.Instance.RankConstants.AutopitchingWarningDisplayTime;
			_onlineGameEventIsDisplayed = true;
		}
		
		private void SetRightSideCameraVisibility(bool isVisible)
		{			
			ManagerSingleton<CameraManager>.Instance.SetSideCameraActive(eThrowLocation.ke_FirstBase, isVisible);
		}
		
		private void SetLeftSideCameraVisibility(bool isVisible)
		{
			ManagerSingleton<CameraManager>.Instance.SetSideCameraActive(eThrowLocation.ke_ThirdBase, isVisible);
		}
		
		private void SetCutsceneCameraVisibility(bool isVisible)
		{
		}
		
		/// <summary>
		/// A focus change matters only when the defense is human. It is applied at once on the
		/// fielding camera; otherwise it is held until the camera reaches Fielding. Null fielders
		/// are ignored here and cleared in OnPlayReset.
		/// </summary>
		private void OnFocusedFielderChanged(Player fielder)
		{
			if (fielder != null)
			{
				if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device != GameFramework.Device.Ai)
				{
					if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Fielding)
					{
						UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder(fielder);
					}
					else
					{
						_currentFocusFielder = fielder;
					}
				}
			}
		}
		
		/// <summary>
		/// Fills the score panel, scoreboard and both score-updater variants with each team's color
		/// and abbreviation. It then shows the current runs, inning and outs, so a restored game
		/// starts with correct values.
		/// </summary>
		private void InitScorePanel()
		{
			GameSetup gameSetup = GlobalData.GameSetup;

			eTeam homeTeam = gameSetup.GetTeam(TeamSide.Home);
			eTeam awayTeam = gameSetup.GetTeam(TeamSide.Away);

			CYVERATeamInfo awayTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(awayTeam);
			CYVERATeamInfo homeTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam);

			UIScreenFactory.HUDMenuViewInstance.SetScorePanelTeams(homeTeamInfo.Color, homeTeam, homeTeamInfo.Abbreviation, true);
			UIScreenFactory.HUDMenuViewInstance.SetScorePanelTeams(awayTeamInfo.Color, awayTeam, awayTeamInfo.Abbreviation, false);

			// Scoreboard icon paths use the upper-cased abbreviation: "abc" becomes
			// "HighResTeamIcons/ABC". The updater logos below keep the abbreviation's case between
			// the UIConfig prefix and suffix.
			UIScreenFactory.HUDMenuViewInstance.SetScoreBoardTeams(homeTeamInfo.Color, "HighResTeamIcons/" + homeTeamInfo.Abbreviation.ToUpper(), homeTeamInfo.Abbreviation, true);
			UIScreenFactory.HUDMenuViewInstance.SetScoreBoardTeams(awayTeamInfo.Color, "HighResTeamIcons/" + awayTeamInfo.Abbreviation.ToUpper(), awayTeamInfo.Abbreviation, false);

			// Both updater sets, selected by the last argument, receive the same team data. The
			// home-run countdown later feeds them different scores.
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterTeams(homeTeamInfo.Color, UIConfig.TeamLogoPrefixPath + homeTeamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath, homeTeamInfo.Abbreviation, true, false);
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterTeams(awayTeamInfo.Color, UIConfig.TeamLogoPrefixPath + awayTeamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath, awayTeamInfo.Abbreviation, false, false);

			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterTeams(homeTeamInfo.Color, UIConfig.TeamLogoPrefixPath + homeTeamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath, homeTeamInfo.Abbreviation, true, true);
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterTeams(awayTeamInfo.Color, UIConfig.TeamLogoPrefixPath + awayTeamInfo.Abbreviation + UIConfig.TeamSmallLogoSuffixPath, awayTeamInfo.Abbreviation, false, true);
			
			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Home), true);
			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint) ManagerSingleton<BallGameModel>.Instance.Score.GetTotalTeamRuns(TeamSide.Away), false);
			UIScreenFactory.HUDMenuViewInstance.SetInningCount(ManagerSingleton<BallGameModel>.Instance.Inning + 1, 
				(ManagerSingleton<BallGameModel>.Instance.InningSide == InningSide.Top));
			UIScreenFactory.HUDMenuViewInstance.SetOutCount(ManagerSingleton<BallGameModel>.Instance.Outs);
		}

		private void InitCurrentBatterPanel()
		{
			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(false);
		}
		
		/// <summary>
		/// The minimap starts hidden. Runner markers are created now so fielding can show them
		/// later.
		/// </summary>
		private void InitMiniMap()
		{
			UIScreenFactory.HUDMenuViewInstance.SetMiniMapVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.CreateMiniMapRunners();
		}
		private void OnAchievementNotifierFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetAchievementVisibility(false, eTeam.None);
		}
		
		/// <summary>
		/// Message without a data prefix. It forwards an empty prefix to the main overload.
		/// </summary>
		private void DisplayMessage(UILocalization.LocalizedMessage msg, GameEventLine gameEventLine, float delayBeforeHiding)
		{
			DisplayMessage(string.Empty, msg, gameEventLine, delayBeforeHiding);
		}
		
		/// <summary>
		/// Writes the message to the chosen line, shows the line and replaces that line's hide
		/// task. A second message on the same line restarts its timer instead of queuing.
		/// </summary>
		private void DisplayMessage(string prefixData, UILocalization.LocalizedMessage msg, GameEventLine gameEventLine, float delayBeforeHiding)
		{
			UIScreenFactory.HUDMenuViewInstance.SetGameEventMessage(prefixData, msg, gameEventLine);
			UIScreenFactory.HUDMenuViewInstance.SetGameEventVisibility(true, gameEventLine);

			_gameEventTasks[(int) gameEventLine] = new TaskSequence(
                                                      new TimerTask(delayBeforeHiding, true),
                                                      new DelegateTask(() => OnGameEventTimerFinished(gameEventLine)));
		}
		
		/// <summary>
		/// Online banner variant with its own one-shot hide task and no team side.
		/// </summary>
		private void DisplayOnlineMessage(UILocalization.LocalizedMessage msg, float delayBeforeHiding)
		{
			UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventMessage(msg, TeamSide.None);
			UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventVisibility(true);

			_onlineGameEventTasks = new TaskSequence(
                                                      new TimerTask(delayBeforeHiding, true),
                                                      new DelegateTask(() => OnOnlineGameEventTimerFinished()));
		}

		// Tasks result in ----------------------------------------
		
		private void OnGameEventTimerFinished(GameEventLine gameEventLine)
		{
			UIScreenFactory.HUDMenuViewInstance.SetGameEventVisibility(false, gameEventLine);
		}

		private void OnOnlineGameEventTimerFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventVisibility(false);
		}
		
		/// <summary>
		/// End of the K box: refreshes the score panel box and allows counter resets again.
		/// </summary>
		private void OnStrikeOutTimerFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.UpdateScorePanelBox();
			_recentStrikeout = false;	
		}
		/// <summary>
		/// Hides the pitcher panel only while focused. Focus re-arms this timer, so a panel left up
		/// during unfocus still closes later.
		/// </summary>
		private void OnPitcherTimerFinished()
		{
			if (Context.FocusStatus == GFContextLib.GFContextFocusStatus.eFocused)
			{
				UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(false);
			}
		}

		/// <summary>
		/// Hides all four callouts after the callout timer, again only while focused.
		/// </summary>
		private void OnPitcherCalloutTimerFinished()
		{
			if (Context.FocusStatus == GFContextLib.GFContextFocusStatus.eFocused)
			{
				UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherCalloutVisibility(false);
				UIScreenFactory.HUDMenuViewInstance.SetFirstBaseRunnerCalloutVisibility(false);
				UIScreenFactory.HUDMenuViewInstance.SetSecondBaseRunnerCalloutVisibility(false);
				UIScreenFactory.HUDMenuViewInstance.SetThirdBaseRunnerCalloutVisibility(false);
			}
		}
		
		private void UpdatePitcherCalloutPosition()
		{
			UIScreenFactory.HUDMenuViewInstance.SetPitcherCalloutPosition();
		}

		/// <summary>
		/// Hides both player panels when the restore timer ends.
		/// </summary>
		private void OnBatterTimerFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformationsVisibility(false);
			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(false);
		}
		
		/// <summary>
		/// One score-updater step: plays the score sound and refreshes the scores. When no extra
		/// steps remain (0), it arms the close after 2 s; otherwise it re-arms itself for another
		/// second. The decrement runs in both cases, so 0 becomes -1 after the last step.
		/// </summary>
		private void OnUpdaterTimerFinished()
		{
			ManagerSingleton<AudioScripts>.Instance.ScoreUpdate.Play();
			UIScreenFactory.HUDMenuViewInstance.SetUpdaterAllTeamRunScore();
			
			if (_moreRunsScored == 0)
			{
				_closeScoreUpdaterTask = new TaskSequence(
                new TimerTask(kTopScorePanelDelay, true),
                new DelegateTask(() => OnUpdaterScoreTimerFinished()));
			}
			else
			{
				_scoreUpdaterTask = new TaskSequence(
                    new TimerTask(kGameEventDelay, true),
                    new DelegateTask(() => OnUpdaterTimerFinished()));
			}
			
			_moreRunsScored--;
		}
		
		/// <summary>
		/// Closes the updater. After a home run it also clears the home-run state, and it always
		/// resets the step counter to -1 for the next scoring play.
		/// </summary>
		private void OnUpdaterScoreTimerFinished()
		{
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility(false, _justHitHomeRun);
			if (_justHitHomeRun)
			{
				_justHitHomeRun = false;
				_homeRunScore = 0;
			}
			
			_moreRunsScored = -1;
		}
		
		private void OnOutTypeTextFinished()
		{
			// If hitter struck out using only 3 pitches (1 ball, 1 strike, foul, foul, foul) and the last out actually hit a foul ball before players stops,
			// we will hit this codepath and spawn an IN PLAY OUT text box - no buno
			DisplayMessage(UILocalization.LocalizedMessage.Out, GameEventLine.eEventLine1, kGameEventDelay);			
		}

		private void OnWalkTextFinished()
		{
			DisplayMessage(UILocalization.LocalizedMessage.Walk, GameEventLine.eEventLine1, kGameEventDelay);		
		}
		
		/// <summary>
		/// Restores the ball/strike counters from the current at-bat once the pitch speed display
		/// time is over. Nothing happens when there is no at-bat.
		/// </summary>
		private void OnPitchSpeedTimerFinished()
		{
			if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat != null)
			{
				UIScreenFactory.HUDMenuViewInstance.SetBatterBallScore(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls);
				UIScreenFactory.HUDMenuViewInstance.SetBatterStrikeScore(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes);
			}
		}
		
		/// <summary>
		/// Builds the batter panel: name, position, picture, batting average, home runs (i), stolen
		/// bases (j), the label for the stats source, and in-game stat text. Franchise and
		/// Postseason modes pick season, postseason or previous-year records. Other modes use the
		/// player's base batting stats.
		/// </summary>
		private void SetCurrentBatterInformations(bool batterSubsCalled)
		{
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

			LineupCard.BatterEntry batter = ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry();
			PlayerData data = batter.PlayerData;

			// The first character of the first name plus the last name, for example "J. Smith".
			string name = data.FirstName[0] + ". " + data.LastName;
			TeamSide teamSide = ManagerSingleton<BallGameModel>.Instance.GetOffenseSide();
			int lineupPosition = ManagerSingleton<BallGameModel>.Instance.GetTeamBatterIndex(teamSide);
			eTeam team = gameSetup.GetTeam(teamSide);
			CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(team);
			Color color = teamInfo.Color;
			LineupCard offenseLineup = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup();
			// The batting-order index from GetTeamBatterIndex also indexes the lineup's field
			// positions.
			string position = RBITeamPositionExt.GetPositionShortName(offenseLineup.FieldPositions[lineupPosition]);
			UIScreenFactory.HUDMenuViewInstance.SetBuntState(BattingState.Idle);

			// Used as is when no stats source below replaces them.
			string batterAverage = ".000";
			int i = 0;
			int j = 0;

			int batterId = data.Id;
			
			bool postSeason = false;
			
			string statsType = string.Empty;
			switch(gameSetup.GameMode)
			{
				case eGameMode.Franchise:
				{
					bool isAllStar = false;
					bool useFranchisePostseason = false;
				
					PlayerStats ps = null;
					eTeam statsTeam = team;
					
					// All-star rosters have no stats of their own, so records are looked up under
					// the player's own team.
					if (statsTeam.IsAllStar())
					{
						isAllStar = true;
						statsTeam = data.Team;
					}
					
					Franchise franchise = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise;
					// With the season completed, postseason stats are used once the user's series
					// has reached the championship series, or is a division series with at least
					// one game played. The player must also have a nonzero FirstStat in the
					// postseason record.
					if (franchise.CurrentSeason.Completed)
					{
						PostseasonSeries userSeries = franchise.CurrentSeason.Postseason.GetUserSeries();
						PlayerStats postSeasonStats = franchise.CurrentSeason.Postseason.GetPlayoffTeamPlayerStatsForTeam(statsTeam).
							GetPlayerStatsRecord(batterId);
						if (userSeries.Level >= ePostseasonLevel.ChampionshipSeries
						    || (userSeries.Level == ePostseasonLevel.DivisionSeries && userSeries.GamesPlayed >= 1))
						{
							if (postSeasonStats.GetTotalStat(PlayerStats.eStats.FirstStat) > 0)
							{
								useFranchisePostseason = true;
							}
							else
							{
								useFranchisePostseason = false;
							}
						}
						else
						{
							useFranchisePostseason = false;
						}

						if (useFranchisePostseason)
						{
							statsType = UILocalization.kPostSeasonTitle;
							ps = postSeasonStats;
							postSeason = true;
						}
						else
						{
							statsType = UILocalization.kSeasonLabel;
							ps = franchise.CurrentSeason.GetTeamPlayerStatsForTeam(statsTeam).GetPlayerStatsRecord(batterId);
							postSeason = false;
						}
						
					}
					else
					{
						// During the season, an empty current record falls back to the previous
						// year's record. With SeasonsPlayed 3 that is year kCurrentYear + 1. In
						// the first season there is no earlier record, so the base stats are used.
						ps = franchise.CurrentSeason.GetTeamPlayerStatsForTeam(statsTeam).GetPlayerStatsRecord(batterId);
						if (ps.GetTotalStat(PlayerStats.eStats.FirstStat) == 0)
						{
							postSeason = false;
							statsType = UILocalization.kLastSeason;
							if (franchise.SeasonsPlayed > 1)
							{
								int realYear = Franchise.kCurrentYear + franchise.SeasonsPlayed - 2;
								ps = franchise.GetYearlyTeamPlayerStatsForTeam(statsTeam, realYear).
									GetPlayerStatsRecord(batterId);
							}
							else
							{
								ps = null;
								// "#.000" drops the leading zero: 0.3 becomes ".300" and 0 becomes
								// ".000".
								batterAverage = data.BattingStats.GetStat(eStats.Avg).ToString("#.000");
								i = (int)data.BattingStats.GetStat(eStats.HR);
								j = (int)data.BattingStats.GetStat(eStats.SB);
							}
						}
						else
						{
							// A current-season record with stats sets postSeason, which makes the
							// block below merge it with this game's stats.
							postSeason = true;
							statsType = UILocalization.kSeasonLabel;
						}
					}
					
					if (ps != null)
					{
						PlayerStats playerStats;
						// The merged record copies ps and then adds this game's team stats in
						// eBoth mode. All-star games skip the merge and show ps unchanged.
						if (postSeason && !isAllStar)
						{
							//recreate combining Year & Exhibition mode
							playerStats = new PlayerStats();
							playerStats.InitRecord(batterId, ps.MaxStamina);
							playerStats.SetPlayerStats(ps);
							playerStats.UpdatePlayerStats(
								gameSetup.GetTeamPlayerStats(teamSide).GetPlayerStatsRecord(batterId), PlayerStats.eStatUpdateMode.eBoth);
						}
						else
						{
							playerStats = ps;
						}

						batterAverage = playerStats.GetAVGasString();
						i = playerStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
						j = playerStats.GetTotalStat(PlayerStats.eStats.StolenBases);
					}
					
					break;
				}
				case eGameMode.Postseason:
				{
					bool postSeasonAvailable = false;
					PlayerStats ps = null;
					
					PostseasonSeries userSeries = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries();
					PlayerStats postSeasonStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(team).
						GetPlayerStatsRecord(batterId);
					
					// Same rule as in franchise mode, applied to the standalone postseason's user
					// series and playoff records.
					if (userSeries.Level >= ePostseasonLevel.ChampionshipSeries
				        || (userSeries.Level == ePostseasonLevel.DivisionSeries && userSeries.GamesPlayed >= 1))
					{
						if (postSeasonStats.GetTotalStat(PlayerStats.eStats.FirstStat) > 0)
						{
							postSeasonAvailable = true;
						}
						else
						{
							postSeasonAvailable = false;
						}
					}
					else
					{
						postSeasonAvailable = false;
					}

					if (postSeasonAvailable)
					{
						statsType = UILocalization.kPostSeasonTitle;
						ps = postSeasonStats;
					}
					else
					{
						statsType = UILocalization.kSeasonLabel;
						// Without postseason stats, the Season label goes with the player's base
						// stats.
						ps = null;
					}	
					
					if (ps != null)
					{
						//recreate combining Year & Exhibition mode
						PlayerStats playerStats = new PlayerStats();
						playerStats.InitRecord(batterId, ps.MaxStamina);
						playerStats.SetPlayerStats(ps);
						playerStats.UpdatePlayerStats(
							gameSetup.GetTeamPlayerStats(teamSide).GetPlayerStatsRecord(batterId), PlayerStats.eStatUpdateMode.eBoth);

						batterAverage = playerStats.GetAVGasString();
						i = playerStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
						j = playerStats.GetTotalStat(PlayerStats.eStats.StolenBases);
					}
					else
					{
						batterAverage = data.BattingStats.GetStat(eStats.Avg).ToString("#.000");
						i = (int)data.BattingStats.GetStat(eStats.HR);
						j = (int)data.BattingStats.GetStat(eStats.SB);
					}
					break;
				}
				default:
				{
					// Every other game mode shows the base batting stats under the last-season
					// label.
					batterAverage = data.BattingStats.GetStat(eStats.Avg).ToString("#.000");
					i = (int)data.BattingStats.GetStat(eStats.HR);
					j = (int)data.BattingStats.GetStat(eStats.SB);
					statsType = UILocalization.kLastSeason;
					break;
				}

			}
			Texture2D texture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(batterId,
				gameSetup.GetRosterType(teamSide));

			// For a batter whose FirstAtBat is false, rookieStats starts as "hits - at-bats" from
			// this game's team stats, for example "2 - 3". Up to two phrases follow, separated by
			// " | ".
			bool rookieBatter = false;
			string rookieStats = string.Empty;
			if (!batter.FirstAtBat)
			{
				rookieBatter = true;
				PlayerStats ps = gameSetup.GetTeamPlayerStats(teamSide).GetPlayerStatsRecord(batterId);
				rookieStats = ps.GetTotalStat(PlayerStats.eStats.Hits) + " - " + ps.GetTotalStat(PlayerStats.eStats.AtBats);
				
				int hrs = ps.GetTotalStat(PlayerStats.eStats.HomeRuns);
				int numberPrintedStats = 0;
				// Phrases are tried in eBattingStatPriority order. RBI and runs count only beyond
				// the home runs, since each homer already adds one of each. Example: 1 HR, 3 RBI,
				// 1 run gives the HR label and then "3 " plus the RBI label, and the loop stops at
				// two.
				for (int statIndex = 0; statIndex < (int)eBattingStatPriority.Count; statIndex++)
				{
					string currentStatText = string.Empty;
					switch ((eBattingStatPriority) statIndex)
					{
						case (eBattingStatPriority.HomeRun):
						{
							if (hrs > 0)
							{
								// A count of one shows the bare label; larger counts put the
								// number in front.
								if (hrs > 1)
								{
									currentStatText = hrs + " " + UILocalization.kBatterStatsHr;
								}
								else
								{
									currentStatText = UILocalization.kBatterStatsHr;
								}
							}
							break;
						}
						case (eBattingStatPriority.RBI):
						{
							int rbi = ps.GetTotalStat(PlayerStats.eStats.RunsBattedIn);
							if (rbi > hrs)
							{
								if (rbi > 1)
								{
									currentStatText = rbi + " " + UILocalization.kPlayerStatsRunsBattedIn;
								}
								else
								{
									currentStatText = UILocalization.kPlayerStatsRunsBattedIn;
								}
							}
							break;
						}
						case (eBattingStatPriority.Triple):
						{
							int triples = ps.GetTotalStat(PlayerStats.eStats.Triples);
							if (triples > 0)
							{
								if (triples > 1)
								{
									currentStatText = triples + " " + UILocalization.kPlayerStatsTriples;
								}
								else
								{
									currentStatText = UILocalization.kPlayerStatsTriples;
								}
							}
							break;
						}
						case (eBattingStatPriority.Double):
						{
							int doubles = ps.GetTotalStat(PlayerStats.eStats.Doubles);
							if (doubles > 0)
							{
								if (doubles > 1)
								{
									currentStatText = doubles + " " + UILocalization.kPlayerStatsDoubles;
								}
								else
								{
									currentStatText = UILocalization.kPlayerStatsDoubles;
								}
							}
							break;
						}
						case (eBattingStatPriority.Run):
						{
							int runs = ps.GetTotalStat(PlayerStats.eStats.Runs);
							if (runs > hrs)
							{
								if (runs > 1)
								{
									currentStatText = runs + " " + UILocalization.kPlayerStatsRuns;
								}
								else
								{
									currentStatText = UILocalization.kPlayerStatsRuns;
								}
							}
							break;
						}
						case (eBattingStatPriority.SB):
						{
							int sb = ps.GetTotalStat(PlayerStats.eStats.StolenBases);
							if (sb > 0)
							{
								if (sb > 1)
								{
									currentStatText = sb + " " + UILocalization.kPlayerStatsStolenBases;
								}
								else
								{
									currentStatText = UILocalization.kPlayerStatsStolenBases;
								}
							}
							break;
						}
						case (eBattingStatPriority.HBP):
						{
							int hbp = ps.GetTotalStat(PlayerStats.eStats.HitByPitch);
							if (hbp > 0)
							{
								if (hbp > 1)
								{
									currentStatText = hbp + " " + UILocalization.kBatterStatsHBP;
								}
								else
								{
									currentStatText = UILocalization.kBatterStatsHBP;
								}
							}
							break;
						}
						case (eBattingStatPriority.BB):
						{
							int bb = ps.GetTotalStat(PlayerStats.eStats.Walks);
							if (bb > 0)
							{
								if (bb > 1)
								{
									currentStatText = bb + " " + UILocalization.kPlayerStatsBaseOnBalls;
								}
								else
								{
									currentStatText = UILocalization.kPlayerStatsBaseOnBalls;
								}
							}
							break;
						}
						case (eBattingStatPriority.SO):
						{
							int so = ps.GetTotalStat(PlayerStats.eStats.StrikeOuts);
							if (so > 0)
							{
								if (so > 1)
								{
									currentStatText = so + " " + UILocalization.kPlayerStatsStrikeOut;
								}
								else
								{
									currentStatText = UILocalization.kPlayerStatsStrikeOut;
								}
							}
							break;
						}
						
					}
				
					if (currentStatText != string.Empty)
					{
						rookieStats = rookieStats + " | " + currentStatText;
						numberPrintedStats++;
					}
				
					if (numberPrintedStats >= 2)
					{
						break;
					}
				}
			}
			// Only the first call that comes from a batter substitution passes the trailing true.
			// Later calls use the shorter overload.
			if (!_setBatterInfoFirstTime && batterSubsCalled)
			{
				_setBatterInfoFirstTime = true;
				UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformations(name, position, texture, batterAverage, i, j,
				                                                   color, lineupPosition, rookieBatter, rookieStats, statsType,true);
			}
			else
			{
				UIScreenFactory.HUDMenuViewInstance.SetCurrentBatterInformations(name, position, texture, batterAverage, i, j,
				                                                   color, lineupPosition, rookieBatter, rookieStats, statsType);
			}
			
			Runner batterRunner = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
			if (batterRunner != null)
			{
				// Runner trackers update unless this is a multiplayer network observer.
				if ((!IsMultiplayer) || (!ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver))
				{
					UIScreenFactory.HUDMenuViewInstance.UpdateRunnerTrackers(batterRunner);
				}
			}
		}
		
		private void OnSetBatterState(BattingState state)
		{
			UIScreenFactory.HUDMenuViewInstance.SetBuntState(state);
		}
		
		/// <summary>
		/// Builds the pitcher panel the same way as the batter panel, with ERA, WHIP and
		/// strikeouts. It uses PitcherGames to test for a usable record and the rookiePitcher flag
		/// to decide on merging. It also sets the team color by pitching side and refreshes the
		/// stamina bar from the current pitcher entry.
		/// </summary>
		private void SetCurrentPitcherInformations()
		{
			GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			
			PlayerData data = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher();
			string name = data.FirstName[0] + ". " + data.LastName;
			string position = RBITeamPositionExt.GetPositionShortName(data.NaturalPosition);
			int pitcherId = data.Id;
			TeamSide teamSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
			eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(teamSide);
			Texture2D texture = ManagerSingleton<TeamAssets>.Instance.GetPlayerPicture(pitcherId, rosterType);

			eTeam team = gameSetup.GetTeam(teamSide);
			

			string pitcherERA = "0.00";
			string pitcherWHIP = "0.00";
			int pitcherSO = 0;
			bool rookiePitcher = false;

			string statsType = string.Empty;
			switch(gameSetup.GameMode)
			{
				case eGameMode.Franchise:
				{
					bool useFranchisePostseason = false;
				
					PlayerStats ps = null;
					eTeam statsTeam = team;
					if (statsTeam.IsAllStar())
					{
						statsTeam = data.Team;
					}
					
					Franchise franchise = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise;
					if (franchise.CurrentSeason.Completed)
					{
						PostseasonSeries userSeries = franchise.CurrentSeason.Postseason.GetUserSeries();
						PlayerStats postSeasonStats = franchise.CurrentSeason.Postseason.GetPlayoffTeamPlayerStatsForTeam(statsTeam).
							GetPlayerStatsRecord(pitcherId);
						if (userSeries.Level >= ePostseasonLevel.ChampionshipSeries
						    || (userSeries.Level == ePostseasonLevel.DivisionSeries && userSeries.GamesPlayed >= 1))
						{
							if (postSeasonStats.GetTotalStat(PlayerStats.eStats.PitcherGames) > 0)
							{
								useFranchisePostseason = true;
							}
							else
							{
								useFranchisePostseason = false;
							}
						}
						else
						{
							useFranchisePostseason = false;
						}

						if (useFranchisePostseason)
						{
							ps = postSeasonStats;
							rookiePitcher = true;
						}
						else
						{
							ps = franchise.CurrentSeason.GetTeamPlayerStatsForTeam(statsTeam).GetPlayerStatsRecord(pitcherId);
							rookiePitcher = false;
						}
						
						
					}
					else
					{
						ps = franchise.CurrentSeason.GetTeamPlayerStatsForTeam(statsTeam).GetPlayerStatsRecord(pitcherId);
						// A current-season record with no pitcher games falls back to last year,
						// or to base stats in the first season. A record with games sets
						// rookiePitcher so it is merged with this game's stats.
						if (ps.GetTotalStat(PlayerStats.eStats.PitcherGames) == 0)
						{
							rookiePitcher = false;
							if (franchise.SeasonsPlayed > 1)
							{
								int realYear = Franchise.kCurrentYear + franchise.SeasonsPlayed - 2;
								ps = franchise.GetYearlyTeamPlayerStatsForTeam(statsTeam, realYear).
									GetPlayerStatsRecord(pitcherId);
							}
							else
							{
								ps = null;
								// "0.00" rounds to two decimals: 3.456 becomes "3.46".
								pitcherERA = data.PitchingStats.GetStat(eStats.ERA).ToString("0.00");
								pitcherWHIP = data.PitchingStats.GetStat(eStats.WHIP).ToString("0.00");
								pitcherSO = (int)data.PitchingStats.GetStat(eStats.SO);
							}
						}
						else
						{
							rookiePitcher = true;
						}
					}
					
					if (ps != null)
					{
						PlayerStats playerStats;
						// Set for postseason records and for current-season records with games.
						// The merge adds this game's team stats to a copy of the record.
						if (rookiePitcher)
						{
							//recreate combining Year & Exhibition mode
							playerStats = new PlayerStats();
							playerStats.InitRecord(pitcherId, ps.MaxStamina);
							playerStats.SetPlayerStats(ps);
							playerStats.UpdatePlayerStats(
								gameSetup.GetTeamPlayerStats(teamSide).GetPlayerStatsRecord(pitcherId), PlayerStats.eStatUpdateMode.eBoth);
						}
						else
						{
							playerStats = ps;
						}
						
						pitcherERA = playerStats.GetERAasString();
						pitcherWHIP = playerStats.GetWHIPasString();
						pitcherSO = playerStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
					}
					
					break;
				}
				case eGameMode.Postseason:
				{
					bool postSeasonAvailable = false;
					PlayerStats ps = null;
					
					PostseasonSeries userSeries = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetUserSeries();
					PlayerStats postSeasonStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(team).
						GetPlayerStatsRecord(pitcherId);
					
					if (userSeries.Level >= ePostseasonLevel.ChampionshipSeries
				        || (userSeries.Level == ePostseasonLevel.DivisionSeries && userSeries.GamesPlayed >= 1))
					{
						if (postSeasonStats.GetTotalStat(PlayerStats.eStats.PitcherGames) > 0)
						{
							postSeasonAvailable = true;
						}
						else
						{
							postSeasonAvailable = false;
						}
					}
					else
					{
						postSeasonAvailable = false;
					}
					
					if (postSeasonAvailable)
					{
						ps = postSeasonStats;
					}
					else
					{
						ps = null;
					}	
					
					if (ps != null)
					{
						//recreate combining Year & Exhibition mode
						PlayerStats playerStats = new PlayerStats();
						playerStats.InitRecord(pitcherId, ps.MaxStamina);
						playerStats.SetPlayerStats(ps);
						playerStats.UpdatePlayerStats(
							gameSetup.GetTeamPlayerStats(teamSide).GetPlayerStatsRecord(pitcherId), PlayerStats.eStatUpdateMode.eBoth);
						
						pitcherERA = playerStats.GetERAasString();
						pitcherWHIP = playerStats.GetWHIPasString();
						pitcherSO = playerStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
					}
					else
					{
						pitcherERA = data.PitchingStats.GetStat(eStats.ERA).ToString("0.00");
						pitcherWHIP = data.PitchingStats.GetStat(eStats.WHIP).ToString("0.00");
						pitcherSO = (int)data.PitchingStats.GetStat(eStats.SO);
					}
					break;
				}
				default:
				{
					pitcherERA = data.PitchingStats.GetStat(eStats.ERA).ToString("0.00");
					pitcherWHIP = data.PitchingStats.GetStat(eStats.WHIP).ToString("0.00");
					pitcherSO = (int)data.PitchingStats.GetStat(eStats.SO);
					break;
				}
			}

			Color teamColor;
			// The color comes from whichever team is pitching, read directly from the home/away
			// setup.
			if (ManagerSingleton<BallGameModel>.Instance.IsHomeTeamPitching())
			{
				teamColor = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(gameSetup.GetTeam(TeamSide.Home)).Color;
			}
			else
			{
				teamColor = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(gameSetup.GetTeam(TeamSide.Away)).Color;
			}

			UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformations(teamColor,
				name, position, texture, pitcherERA, pitcherSO, pitcherWHIP);
			
			LineupCard.PitcherEntry pitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcherEntry();
			UIScreenFactory.HUDMenuViewInstance.SetPitcherStaminaBar(pitcher.GameData.MaxStamina, pitcher.GameData.Stamina);
		}

		/// <summary>
		/// Fills the pitcher callout with name and stamina and updates the stamina bar from the
		/// same values.
		/// </summary>
		private void SetPitcherCalloutInformation()
		{
			PlayerData data = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher();
			string name = data.FirstName[0] + ". " + data.LastName;
			LineupCard.PitcherEntry pitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcherEntry();

			UIScreenFactory.HUDMenuViewInstance.SetPitcherCalloutInformation(name, pitcher.GameData.MaxStamina, pitcher.GameData.Stamina);
			UIScreenFactory.HUDMenuViewInstance.SetPitcherStaminaBar(pitcher.GameData.MaxStamina, pitcher.GameData.Stamina);
		}

		/// <summary>
		/// The callout receives the runner's Speed batting stat (stored in arm) together with a
		/// fixed 99. GetBaseRunner is only called after IsRunnerAtLocation confirms a runner on
		/// that base.
		/// </summary>
		private void SetFirstBaseRunnerCalloutInformation()
		{
			Runner runner = GetBaseRunner(eBaseType.ke_FirstBase);
			string name = runner.PlayerData.FirstName[0] + ". " + runner.PlayerData.LastName;
			float arm = runner.PlayerData.BattingStats.GetStat(eStats.Speed);
	
			// Change name to show on the call out.
			UIScreenFactory.HUDMenuViewInstance.SetFirstBaseRunnerCalloutInformation(name, 99, arm);
		}

		private void SetSecondBaseRunnerCalloutInformation()
		{
			Runner runner = GetBaseRunner(eBaseType.ke_SecondBase);
			string name = runner.PlayerData.FirstName[0] + ". " + runner.PlayerData.LastName;
			float arm = runner.PlayerData.BattingStats.GetStat(eStats.Speed);

			// Change name to show on the call out.
			UIScreenFactory.HUDMenuViewInstance.SetSecondBaseRunnerCalloutInformation(name, 99, arm);
		}

		private void SetThirdBaseRunnerCalloutInformation()
		{
			Runner runner = GetBaseRunner(eBaseType.ke_ThirdBase);
			string name = runner.PlayerData.FirstName[0] + ". " + runner.PlayerData.LastName;
			float arm = runner.PlayerData.BattingStats.GetStat(eStats.Speed);

			// Change name to show on the call out.
			UIScreenFactory.HUDMenuViewInstance.SetThirdBaseRunnerCalloutInformation(name, 99, arm);
		}

		private Runner GetBaseRunner(eBaseType baseType)
		{
			Runner runner = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.GetRunnerAtBase(baseType);
			return runner;
		}

		/// <summary>
		/// Input device: the HUD view's primary device if the view exists, then the main user's
		/// device, then Device.Invalid.
		/// </summary>
		protected override GameFramework.Device GetDevice()
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
			{
				return UIScreenFactory.HUDMenuViewInstance.PrimaryDevice;
			}
			else if (GlobalData.Session.MainUser != null)
			{
				return GlobalData.Session.MainUser.Device;
			}
			else
			{
				return GameFramework.Device.Invalid;
			}
		}

		private void SetCurrentBatterInformationsSide()
		{
			UIScreenFactory.HUDMenuViewInstance.SetBuntControlSide(ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.
				BattingRightHanded);
		}
		
		/// <summary>
		/// Opens the score updater for new runs. Home runs start the countdown in Run with steps
		/// spread over about two seconds. Other runs start the one-second step chain. The updater
		/// stays hidden while the scoreboard camera is up.
		/// </summary>
		private void ShowScoreUpdater()
		{
			if (_justHitHomeRun)
			{
				// Always reached with _homeRunScore above zero, since OnRuns only calls this when
				// qty > 0 and home-run qty was just added.
				_scoreUpdateDelay = 2f/_homeRunScore;
				_currentScoreUpdateDelay = 0;
				_updateCutsceneScore = true;
			}
			else
			{
				_scoreUpdaterTask = new TaskSequence(
                new TimerTask(kGameEventDelay, true),
                new DelegateTask(() => OnUpdaterTimerFinished()));
			}
			UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility(!(ManagerSingleton<CameraManager>.Instance.CurrentMode ==
				CameraMode.Scoreboard), _justHitHomeRun);
		}
		
		/// <summary>
		/// Handles requests from the HUD view. Pitcher panel and callout requests are honored only
		/// on the bat camera and only from the home or away user's device. The no-baserunners
		/// callout replaces the pitcher panel with no timer. Leaving the post-game scoreboard
		/// finishes the game.
		/// </summary>
		private void OnUICallback(UIEventID eventId, object obj)
		{
			switch (eventId)
			{
				case UIEventID.ePitcherPanelDisplay:
					SetCurrentPitcherInformations();
					GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
					GameFramework.Device homeDevice = gameSetup.GetUser(TeamSide.Home).Device;
					GameFramework.Device awayDevice = gameSetup.GetUser(TeamSide.Away).Device;
	
					if (ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat)
					{
						// obj is the requesting device. Requests from other devices are ignored.
						if ((GameFramework.Device)obj == homeDevice || (GameFramework.Device)obj == awayDevice)
						{
							UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(true);
							_pitcherPanelTask = new TaskSequence(
								new TimerTask(kPitcherPanelDelay, true),
								new DelegateTask(() => OnPitcherTimerFinished()));
						}
					}
					
					break;
				case UIEventID.ePitcherCalloutDisplay:	
					SetPitcherCalloutInformation();

					Fielder fielder = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
					if(fielder != null)
					{
						GameSetup gs = ManagerSingleton<GlobalData>.Instance.GameSetup;
						GameFramework.Device gs_homeDevice = gs.GetUser(TeamSide.Home).Device;
						GameFramework.Device gs_awayDevice = gs.GetUser(TeamSide.Away).Device;

						bool hasBall = fielder.HasBall;
						// Observers treat the pitcher as holding the ball, so callouts do not
						// depend on the local HasBall state.
						if (ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver)
						{
							hasBall = true;
						}

						if (fielder.IsPitching == false && hasBall && ManagerSingleton<CameraManager>.Instance.CurrentMode == CameraMode.Bat)
						{
							if ((GameFramework.Device)obj == gs_homeDevice || (GameFramework.Device)obj == gs_awayDevice)
							{
								// Each occupied base gets its callout filled and shown. Empty
								// bases stay hidden.
								if (ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_FirstBase))
								{
									SetFirstBaseRunnerCalloutInformation();
									UIScreenFactory.HUDMenuViewInstance.SetFirstBaseRunnerCalloutVisibility(true);
								}
								if (ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_SecondBase))
								{
									SetSecondBaseRunnerCalloutInformation();
									UIScreenFactory.HUDMenuViewInstance.SetSecondBaseRunnerCalloutVisibility(true);
								}
								if (ManagerSingleton<BallGameModel>.Instance.IsRunnerAtLocation(eBaseType.ke_ThirdBase))
								{
									SetThirdBaseRunnerCalloutInformation();
									UIScreenFactory.HUDMenuViewInstance.SetThirdBaseRunnerCalloutVisibility(true);
								}

								// Repositions the callouts through UpdatePitcherCalloutPosition
								// during a 4-second TimedDelegateTask, then hides them through
								// OnPitcherCalloutTimerFinished.
								_pitcherCalloutTask = new TaskSequence(
									new TimedDelegateTask(
									       kPitcherCalloutDelay,
									       () => UpdatePitcherCalloutPosition()),
									new DelegateTask(() => OnPitcherCalloutTimerFinished()));
							}
						}
					}
					break;
				
				case UIEventID.ePitcherCalloutDisplayNoBaserunners:		
					UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherInformationsVisibility(false);
					// Dropping the pitcher panel task stops its timer from acting after the
					// callout takes its place.
					_pitcherPanelTask = null;
					SetPitcherCalloutInformation();

					UIScreenFactory.HUDMenuViewInstance.SetCurrentPitcherCalloutVisibility(true);
					break;
				
				case UIEventID.eLeavePostGameScoreboard:
					ManagerSingleton<BallGameModel>.Instance.DispatchGameFinished();
					break;
				
				default:
					break;
			}
		}

		private IEnumerator DelayOutMessage(UILocalization.LocalizedMessage message)
		{
			while (UIScreenFactory.HUDMenuViewInstance.OutMessageIsPlaying)
			{
				yield return new WaitForEndOfFrame();

				if (UIScreenFactory.HUDMenuViewInstance == null)
				{
					yield break;
				}
			}

			DisplayMessage(message, GameEventLine.eEventLine1, kGameEventDelay);
			UIScreenFactory.HUDMenuViewInstance.OutMessageIsPlaying = true;
		}

		#region debug

		[GameFramework.debug.DebugMenuInvoke("ToggleFirstBaseCamera")]
		private void ToggleFirstBaseCamera()
		{
			// Debug: flips the forced first-base camera and re-evaluates the side cameras with the
			// model's current fielding mode.
			firstBaseCameraAlwaysVisible = !firstBaseCameraAlwaysVisible;
			UpdateFieldingMode(ManagerSingleton<BallGameModel>.Instance.FieldingMode);
		}

		[GameFramework.debug.DebugMenuInvoke("ToggleThirdBaseCamera")]
		private void ToggleThirdBaseCamera()
		{
			thirdBaseCameraAlwaysVisible = !thirdBaseCameraAlwaysVisible;
			UpdateFieldingMode(ManagerSingleton<BallGameModel>.Instance.FieldingMode);
		}
		
		[GameFramework.debug.DebugMenuInvoke("HideHUD")]
		private void HideHUD()
		{
			// Debug: hides the HUD view.
			UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(false);
		}
		
		[GameFramework.debug.DebugMenuInvoke("ShowHUD")]
		private void ShowHUD()
		{
			// Debug: shows the HUD view.
			UIScreenFactory.HUDMenuViewInstance.SetHudVisibility(true);
		}
		#endregion
	}
}
