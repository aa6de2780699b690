/*
 * Records a debug play-by-play of the last two half-innings and shows it in an on-screen panel
 * that can step through plays. Init subscribes to game model events only when the config debug
 * flag is set. Those handlers turn batter, fielder, runner and scoring events into PlayerRecord
 * entries and append them to the current HalfInningReplay. Once setup completes, Execute is hooked
 * to the simulation's debug replay callback; it refreshes the header text and closes the viewer
 * when the debug menu closes. ShowHide toggles the panel and pauses the simulation while it is
 * open, and the prev/next buttons walk plays across half-inning boundaries.
 */
using UnityEngine;
using System.Collections;
using Game;
using GameFramework;
using GameFramework.UI;
using GameFramework.debug;
using System.Collections.Generic;
using System;

namespace Game.debug
{
    public class ReplayManager : ManagerSingleton<ReplayManager>
    {
        /// <summary>
        /// Slot stored in each record. Defensive positions run from 0 (Pitcher) to 8 and offensive
        /// slots from 9 to 12. StartDefense and StartOffense are aliases for the first value of
        /// each range.
        /// </summary>
        public enum PositionType
        {
            None = -1,
            StartDefense = 0,
            Pitcher = 0,
            Catcher,
            FirstBase,
            SecondBase,
            ThirdBase,
            ShortStop,
            LeftField,
            CenterField,
            RightField,
            StartOffense = 9,
            Runner1 = 9,
            Runner2,
            Runner3,
            Runner4
        }

        /// <summary>
        /// Action stored in each record. AddFielderRecord can derive it from a fielder action's
        /// name, so member names matter as well as values.
        /// </summary>
        public enum PlayerActionType
        {
            Idle = 0,
            Pitch,
            CatchBall,
            ThrowBall,
            RunningToPosition,
            TagIncomingRunner,
            Cutoff,
            RunTask,
            ScriptedEvent,
            Batting,
            Swing,    // value in result
            Bunt,     // no value needed in result
            AvoidPitch,   // same as Swing
            HitByPitch,
            LeadOff,
            Run,
            TagUp,
            Slide,   // ball caught or landed value
            WaitForCatch,
            Steal,    // steal or pick off, play result
            BatterUp,
            HitResult,
            AtBatResult,
            Out, // result contains type of out
            OffensiveEvent, // walk, strikeout, homerun, sit on it
            Error,
            CatchFailed,
            CaughtBall,
            GoToCoveredLocation,
            RunnerScores,
            RunBattedIn,
            EarnedRun,
            Selected,
            PlayingAnimation,
            ThrowingInfo,
            RunDownCover,
            Cover,
            ExecuteCutoff
        };

        /// <summary>
        /// Size of each of the four navigation and scroll buttons, in the same units as
        /// Screen.width and Screen.height.
        /// </summary>
        private const float kButtonWidth = 60f;
        private const float kButtonHeight = 40f;
        /// <summary>
        /// At most this many half-innings are kept. OnNewHalfInning drops the oldest when a new one
        /// starts at the limit.
        /// </summary>
        private static readonly int _kMaxHalfInningRecorded = 2;
        /// <summary>
        /// Vertical space reserved for the header label when working out how tall the record list
        /// may be.
        /// </summary>
        private static readonly float _kGameInfoHeight = 36f;

        /// <summary>
        /// HalfInningReplay objects, oldest first. Created only in Init, and only when the debug
        /// flag is set.
        /// </summary>
        private ArrayList _records;
        /// <summary>
        /// Index into _records of the half-inning being shown or recorded into. It is -1 until the
        /// first half-inning starts.
        /// </summary>
        private int _currentHalfInningIndex;
        /// <summary>
        /// Navigation reassigns this. ShowHide points it back at the newest half-inning on close,
        /// before play resumes and new records are appended through it.
        /// </summary>
        private HalfInningReplay _currentHalfInning;
        private bool _isVisible;

        private Panel _background;
        private Label _gameInfo;
        private float _recordsDisplayHeight;
        private Button _prevButton;
        private Button _nextButton;
        private Button _upButton;
        private Button _downButton;

        public bool IsVisible { get { return _isVisible; } }

        /// <summary>
        /// Runs with the debug flag off too, but then it only resets the index. _records and the UI
        /// stay unset, which is why most entry points repeat the flag check.
        /// </summary>
        protected override void Init()
        {
            _currentHalfInningIndex = -1;

            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // BallGameModel Events
                ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted += OnSetupCompleted;
                // Both the intro and each half-inning change open a fresh HalfInningReplay.
                ManagerSingleton<BallGameModel>.Instance.OnIntroStarted += OnNewHalfInning;
                ManagerSingleton<BallGameModel>.Instance.OnHalfInningChanged += OnNewHalfInning;
                ManagerSingleton<BallGameModel>.Instance.OnOut += OnOut;
                ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent += OnOffenseEvent;
                ManagerSingleton<BallGameModel>.Instance.OnBallCaught += OnBallCaught;
                ManagerSingleton<BallGameModel>.Instance.OnStealAttempt += OnStealAttempt;
                ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged += OnFocusedFielderChanged;

                _records = new ArrayList();
                _currentHalfInning = null;

                InitUI();
            }
            else
            {
                Debug.LogWarning("Debug Flag is not set in config file. Please set it to use this class.");
            }
        }

        private void InitUI()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // Screen values are ints, so two thirds of the width is truncated: 1920 gives
                // 1280, while 1001 gives 667. On 1920x1080 the panel spans x 1280 to 1920 at full
                // height.
                _background = new Panel(Screen.width * 2 / 3, 0, Screen.width / 3, Screen.height, "Replay Manager");
                _prevButton = new Button(_background.X + 5, 5, kButtonWidth, kButtonHeight, "<", OnPrevPlay);
                // Right-aligned with a 5 unit margin: 1280 + 640 - 60 - 5 = 1855 on a 1920 wide
                // screen.
                _nextButton = new Button(_background.X + _background.Width - kButtonWidth - 5, 5, kButtonWidth, kButtonHeight, ">", OnNextPlay);
                // Scroll buttons sit on the bottom edge, side by side with a 5 unit gap between
                // them.
                _upButton = new Button(_background.X + 5, Screen.height - kButtonHeight, kButtonWidth, kButtonHeight, "U", ScrollUp);
                _downButton = new Button(_background.X + 5 + kButtonWidth + 5, Screen.height - kButtonHeight, kButtonWidth, kButtonHeight, "D", ScrollDown);
                _gameInfo = new Label();
                // The header label is inset by 5% of the panel's width and height, giving (1312,
                // 54) on 1920x1080.
                _gameInfo.X = _background.X + _background.Width * 0.05f;
                _gameInfo.Y = _background.Height * 0.05f;

                _isVisible = false;

                // Height left for the play list below the header: 1080 - 54 - 36 = 990 on a 1080
                // high screen.
                _recordsDisplayHeight = Screen.height - _gameInfo.Y - _kGameInfoHeight;
            }
        }

        public void OnGUI()
        {
            // Draws nothing until ShowHide has opened the viewer.
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() && _isVisible)
            {
                _background.Render();
                _prevButton.Render();
                _nextButton.Render();
                _upButton.Render();
                _downButton.Render();

                // Showing the viewer before any half-inning starts leaves this null, so nothing
                // is rendered for it then.
                if (_currentHalfInning != null)
                    _currentHalfInning.Render(_gameInfo.X, _gameInfo.Y + _gameInfo.Height, _recordsDisplayHeight);
            }
        }

        /// <summary>
        /// Removes the Execute hook that OnSetupCompleted adds.
        /// </summary>
        public void Dispose()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                SimulationManager.Instance.OnDebugReplay -= Execute;
            }
        }

        /// <summary>
        /// Unhooks every handler that Init and OnSetupCompleted added. Each singleton is checked
        /// first, so teardown does not touch a manager that is no longer valid, and GlobalData is
        /// null-checked before its flag is read.
        /// </summary>
        protected override void DoDestroy()
        {
            if (ManagerSingleton<GlobalData>.Instance != null && ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (ManagerSingleton<BallGameModel>.IsValid())
                {
                    // BallGameModel Events
                    ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= OnSetupCompleted;
                    ManagerSingleton<BallGameModel>.Instance.OnIntroStarted -= OnNewHalfInning;
                    ManagerSingleton<BallGameModel>.Instance.OnHalfInningChanged -= OnNewHalfInning;
                    ManagerSingleton<BallGameModel>.Instance.OnOut -= OnOut;
                    ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent -= OnOffenseEvent;
                    ManagerSingleton<BallGameModel>.Instance.OnBallCaught -= OnBallCaught;
                    ManagerSingleton<BallGameModel>.Instance.OnStealAttempt -= OnStealAttempt;
                    ManagerSingleton<BallGameModel>.Instance.OnFocusedFielderChanged -= OnFocusedFielderChanged;
                }

                if (ManagerSingleton<SimulationManager>.IsValid())
                {
                    SimulationManager.Instance.OnDebugReplay -= Execute;
                }
            }
            base.DoDestroy();
        }

        /// <summary>
        /// Execute is hooked only after game setup finishes, so header updates and auto-hide start
        /// from then on.
        /// </summary>
        private void OnSetupCompleted()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                SimulationManager.Instance.OnDebugReplay += Execute;
            }
        }

        /// <summary>
        /// Exposed in the debug menu. Opening pauses the simulation and closing resumes it, except
        /// after game over, when the pause state is left alone.
        /// </summary>
        [DebugMenuInvoke("Show/Hide")]
        public void ShowHide()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                _isVisible = !_isVisible;
                // On close, jump back to the newest half-inning and restore its last play.
                // Recording then continues into it rather than into whichever half-inning was
                // being browsed.
                if (!_isVisible)
                {
                    _currentHalfInningIndex = _records.Count - 1;
                    if (_currentHalfInningIndex >= 0)
                    {
                        _currentHalfInning = (HalfInningReplay)_records[_currentHalfInningIndex];
                        _currentHalfInning.RestoreLastPlay();
                    }
                    else
                    {
                        _currentHalfInning = null;
                    }
                }

                if (!ManagerSingleton<BallGameModel>.Instance.IsGameOver)
                    SimulationManager.Instance.SetPause(_isVisible);
            }
        }

        /// <summary>
        /// Scroll buttons only act once a half-inning exists.
        /// </summary>
        private void ScrollUp(Button unused)
        {
            if (_currentHalfInning != null)
                _currentHalfInning.ScrollUp();
        }

        private void ScrollDown(Button unused)
        {
            if (_currentHalfInning != null)
                _currentHalfInning.ScrollDown();
        }

        /// <summary>
        /// The null default lets this run without a button. It tries the next play in the current
        /// half-inning. Only when that returns false and a later half-inning exists does it move to
        /// that half-inning's first play.
        /// </summary>
        private void OnNextPlay(Button unused = null)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (_currentHalfInning != null && !_currentHalfInning.MoveOnePlayForward())
                {
                    if (_currentHalfInningIndex < _records.Count - 1)
                    {
                        MoveToHalfInning(1);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of OnNextPlay. At the first play of a half-inning, it steps to the last play of
        /// the previous one if the index is above 0.
        /// </summary>
        private void OnPrevPlay(Button unused = null)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (_currentHalfInning != null && !_currentHalfInning.MoveOnePlayBackward())
                {
                    if (_currentHalfInningIndex > 0)
                    {
                        MoveToHalfInning(-1);
                    }
                }
            }
        }

        /// <summary>
        /// Callers pass +1 or -1 and have already checked that the new index stays inside _records.
        /// Going forward opens at the first play; going back opens at the last.
        /// </summary>
        private void MoveToHalfInning(int direction)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                _currentHalfInningIndex += direction;
                _currentHalfInning = (HalfInningReplay)_records[_currentHalfInningIndex];
                if (direction > 0)
                {
                    _currentHalfInning.MoveToFirst();
                }
                else
                {
                    _currentHalfInning.MoveToLast();
                }
            }
        }

        /// <summary>
        /// Called through the simulation's debug replay hook with a frame delta, which this method
        /// does not read.
        /// </summary>
        public void Execute(float deltaTime)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // Closing the debug menu also closes the viewer, which unpauses the simulation
                // through ShowHide.
                if (_isVisible && !DebugMenu.Instance.IsVisible())
                {
                    ShowHide();
                }

                // Index 1 with 2 records, CurrentPlay 2 and NumPlays 5 gives "Half Inning 2/2 Play
                // 3/5". Before any half-inning it reads "Half Inning 0/0 Play 0/0".
                _gameInfo.Text = string.Format("Half Inning {0}/{1} Play {2}/{3}\n",
                        _currentHalfInningIndex + 1, _records.Count,
                    _currentHalfInning != null ? _currentHalfInning.CurrentPlay + 1 : 0,
                    _currentHalfInning != null ? _currentHalfInning.NumPlays : 0);
            }
        }

        private void OnNewHalfInning()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // At the limit of 2, slot 1 is copied into slot 0 and slot 1 is removed. The
                // oldest half-inning is discarded and the new one lands at index 1.
                if (_records.Count == _kMaxHalfInningRecorded)
                {
                    for (int i = 0; i < _kMaxHalfInningRecorded - 1; ++i)
                    {
                        _records[i] = _records[i + 1];
                    }
                    _records.RemoveAt(_kMaxHalfInningRecorded - 1);
                }
                _currentHalfInning = new HalfInningReplay();
                // ArrayList.Add returns the index of the new entry, which becomes the current
                // index.
                _currentHalfInningIndex = _records.Add(_currentHalfInning);
            }
        }

        /// <summary>
        /// Requires a half-inning to have started, since _currentHalfInning is used directly.
        /// </summary>
        public void OnNewPlay()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                _currentHalfInning.AddNewPlay();
            }

        }

        /// <summary>
        /// Records an event for the current batter in the Runner4 slot. Nothing is recorded in
        /// multiplayer games or before the first half-inning, and result defaults to -1.
        /// </summary>
        public void AddBatterRecord(PlayerActionType actionType, int result = -1)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (_currentHalfInning != null && !ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer)
                {
                    PlayReplay.PlayerRecord record = new PlayReplay.PlayerRecord();
                    record.time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    record.position = PositionType.Runner4;
                    PlayerData player = ManagerSingleton<BallGameModel>.Instance.GetCurrentBatter();
                    record.FirstName = player.FirstName;
                    record.LastName = player.LastName;
                    record.actionType = actionType;
                    record.result = result;

                    // Only hit results carry extra data: the ball's last bat velocity, plus the
                    // batting practice start position and offset velocity from game setup.
                    if (actionType == PlayerActionType.HitResult)
                    {
                        record.extraInfo = new Dictionary<string, object>();
                        record.extraInfo.Add(PlayReplay.BallVelocityKey, ManagerSingleton<BallGameModel>.Instance.Baseball.LastBatVelocity);
                        record.extraInfo.Add(PlayReplay.BallStartPosKey, ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeHitStartPos);
                        record.extraInfo.Add(PlayReplay.BallOffsetVelKey, ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeOffsetVelocity);
                    }

                    _currentHalfInning.AddPlayerRecord(record);
                }
            }
        }

        /// <summary>
        /// Records an event for a fielder. The extraInfo pairs are copied into the record's
        /// dictionary, where a repeated key keeps its last value. No dictionary is made when no
        /// pairs are passed.
        /// </summary>
        public void AddFielderRecord(Fielder curFielder, FielderAction currentAction, PlayerActionType actionType = PlayerActionType.Idle,
                                     int result = -1, params KeyValuePair<string, object>[] extraInfo)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (_currentHalfInning != null && !ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer)
                {
                    PlayReplay.PlayerRecord record = new PlayReplay.PlayerRecord();
                    record.time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    // Cast by value, so DefensivePosition n becomes the PositionType with value n.
                    // That falls in the defensive range only for values 0 to 8.
                    record.position = (PositionType)curFielder.DefensivePosition;
                    record.result = result;
                    record.FirstName = curFielder.PlayerData.FirstName;
                    record.LastName = curFielder.PlayerData.LastName;
                    record.actionType = actionType;
                    // With no explicit action type, the type is taken from the fielder action's
                    // Name. Enum.Parse throws ArgumentException if that name matches no
                    // PlayerActionType member.
                    if (record.actionType == PlayerActionType.Idle)
                    {
                        record.actionType = (PlayerActionType)Enum.Parse(typeof(PlayerActionType), currentAction.Name);
                    }

                    if (extraInfo.Length > 0)
                    {
                        record.extraInfo = new Dictionary<string, object>();
                        for (int i = 0; i < extraInfo.Length; ++i)
                        {
                            record.extraInfo[extraInfo[i].Key] = extraInfo[i].Value;
                        }
                    }

                    _currentHalfInning.AddPlayerRecord(record);
                }
            }
        }

        /// <summary>
        /// Runner records need a runner standing on a base, because the slot comes from the current
        /// base.
        /// </summary>
        public void AddRunnerRecord(Runner curRunner, PlayerActionType actionType, int result = -1)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (_currentHalfInning != null && curRunner != null && curRunner.CurrentBase != null && !ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer)
                {
                    PlayReplay.PlayerRecord record = new PlayReplay.PlayerRecord();
                    int curBaseType = (int)curRunner.CurrentBase.BaseType;

                    // The base type value is an offset from Runner1: 0 gives 9 (Runner1) and 2
                    // gives 11 (Runner3).
                    record.position = (PositionType)(curBaseType + (int)PositionType.Runner1);
                    record.time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    record.result = result;
                    record.FirstName = curRunner.PlayerData.FirstName;
                    record.LastName = curRunner.PlayerData.LastName;
                    record.actionType = actionType;

                    // Run records also store the base the runner is heading to.
                    if (actionType == PlayerActionType.Run)
                    {
                        record.extraInfo = new Dictionary<string, object>();
                        record.extraInfo.Add(PlayReplay.RunDestinationKey, curRunner.TargetBaseType);
                    }

                    _currentHalfInning.AddPlayerRecord(record);
                }
            }
        }

        /// <summary>
        /// Each scored run adds three records in order. RunnerScores for the runner and RunBattedIn
        /// for the responsible batter both go in the Runner4 slot. EarnedRun for the responsible
        /// pitcher goes in slot 0, with result 1 if earned and 0 if not.
        /// </summary>
        public void AddScoringRecord(RunInfo runInfo)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (!ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer)
                {
                    PlayerData runnerData = runInfo.Runner.PlayerData;
                    PlayReplay.PlayerRecord scoringRecord = new PlayReplay.PlayerRecord();
                    scoringRecord.position = PositionType.Runner4;
                    scoringRecord.result = -1;
                    scoringRecord.time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    scoringRecord.FirstName = runnerData.FirstName;
                    scoringRecord.LastName = runnerData.LastName;
                    scoringRecord.actionType = PlayerActionType.RunnerScores;

                    _currentHalfInning.AddPlayerRecord(scoringRecord);

                    PlayerData batterData = runInfo.ResponsibleBatter.PlayerData;
                    PlayReplay.PlayerRecord runBattedInRecord = new PlayReplay.PlayerRecord();
                    runBattedInRecord.position = PositionType.Runner4;
                    runBattedInRecord.result = -1;
                    runBattedInRecord.time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    runBattedInRecord.FirstName = batterData.FirstName;
                    runBattedInRecord.LastName = batterData.LastName;
                    runBattedInRecord.actionType = PlayerActionType.RunBattedIn;

                    _currentHalfInning.AddPlayerRecord(runBattedInRecord);

                    PlayerData pitcherData = runInfo.ResponsiblePitcher.PlayerData;
                    PlayReplay.PlayerRecord earnedRunRecord = new PlayReplay.PlayerRecord();
                    earnedRunRecord.position = PositionType.StartDefense;
                    earnedRunRecord.result = runInfo.Earned ? 1 : 0;
                    earnedRunRecord.time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
                    earnedRunRecord.FirstName = pitcherData.FirstName;
                    earnedRunRecord.LastName = pitcherData.LastName;
                    earnedRunRecord.actionType = PlayerActionType.EarnedRun;

                    _currentHalfInning.AddPlayerRecord(earnedRunRecord);
                }
            }
        }

        /// <summary>
        /// Adds the three scoring records for each run in list order; an empty list adds nothing.
        /// </summary>
        public void AddScoringRecords(List<RunInfo> runsInfo)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                int numRuns = runsInfo.Count;
                for (int i = 0; i < numRuns; ++i)
                {
                    AddScoringRecord(runsInfo[i]);
                }
            }
        }

        /// <summary>
        /// Stores the out type as the record's result, under the slot of the runner's current base.
        /// </summary>
        public void OnOut(Runner runner, eOutType outType, int numOuts)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                AddRunnerRecord(runner, PlayerActionType.Out, (int)outType);
            }
        }

        private void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                int result = (int)offenseEvent;
                // A home run with three runners on base is stored with result 8 instead of the
                // event's own value. None and HitByPitch events add no record.
                if (offenseEvent == eOffenseEvent.HomeRun && runnersOnBase == 3)
                    result = 8;
                switch (offenseEvent)
                {
                    case eOffenseEvent.None:
                    case eOffenseEvent.HitByPitch:
                        break;
                    default:
                        AddBatterRecord(PlayerActionType.OffensiveEvent, result);
                        break;
                }
            }
        }

        public void OnBallCaught(Fielder fielder)
        {
        }

        /// <summary>
        /// The record's result holds the base being stolen.
        /// </summary>
        public void OnStealAttempt(eBaseType stolenBase, Runner runner)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                AddRunnerRecord(runner, PlayerActionType.Steal, (int)stolenBase);
            }
        }

        /// <summary>
        /// Selected is passed explicitly, so the EmptyAction's name is never parsed. A null fielder
        /// is ignored.
        /// </summary>
        public void OnFocusedFielderChanged(Fielder fielder)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                if (fielder != null)
                {
                    AddFielderRecord(fielder, new EmptyAction(fielder), PlayerActionType.Selected);
                }
            }
        }
    }
}
