/*
 * Connects the ball game model's events to the runners on the field, so the model's play flow
 * turns into runner actions. On each logic tick it reads the offense user's steal or running
 * buttons and ticks a run validator. It creates runners at home plate for each new batter, scores
 * runners that touch home plate, and moves runners back to their bases on foul tips, steal
 * attempts and dead balls. Most of its handlers forward the event to every active runner's
 * controller. The runner collection lives on the BallGameModel singleton, so the lists this class
 * walks change as runners are activated, scored or retired. The constructor subscribes the
 * handlers; Dispose must be called to remove them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class RunnerDispatcher : IDisposable
    {
        /// <summary>
        /// Starts as an empty lambda rather than null, so DispatchInputCommandReceived can raise it
        /// with no subscribers and no null check.
        /// </summary>
        public event Action<Runner> OnInputReceived = a => { };

        /// <summary>
        /// Source of the per-tick OnLogic callback that drives Execute; Execute is attached only
        /// while _isRegistered is true.
        /// </summary>
        private IExecute _executer;
        /// <summary>
        /// Built in the constructor from the model and the official scorer. It is ticked in
        /// Execute, receives scored runners in ScoreRunner, and is disposed in Dispose.
        /// </summary>
        private RunValidator _runValidator;
        /// <summary>
        /// Keeps RegisterDelegates and UnregisterDelegates idempotent. OnPlayReset may call either
        /// one on every reset in multiplayer, and a second subscription to a C# event would make
        /// each handler run twice per event.
        /// </summary>
        private bool _isRegistered;

        /// <summary>
        /// Play reset and restore are subscribed for every role. The game-event handlers and the
        /// tick are subscribed only for non-observers, and OnPlayReset can add or remove them
        /// later.
        /// </summary>
        public RunnerDispatcher(IExecute executer, RunnerCollection runnerCollection, OfficialScorer officialScorer)
        {
            _executer = executer;

            // These two stay outside RegisterDelegates so they remain attached while an observer's
            // other handlers are removed; that is how OnPlayReset can re-register them later.
            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;

            _runValidator = new RunValidator(ManagerSingleton<BallGameModel>.Instance, officialScorer);

            if (!IsNetworkObserver)
            {
                RegisterDelegates();
            }
        }

        /// <summary>
        /// Reads the model on every access instead of caching, so it always returns the collection
        /// the model holds at that moment.
        /// </summary>
        private RunnerCollection _runnerCollection { get { return ManagerSingleton<BallGameModel>.Instance.RunnerCollection; } }
        private Baseball Baseball { get { return ManagerSingleton<BallGameModel>.Instance.Baseball; } }
        private Base[] Bases { get { return ManagerSingleton<BallGameModel>.Instance.Bases; } }
        public bool IsNetworkObserver { get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; } }

        private bool IsMultiplayer { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; } }

        /// <summary>
        /// Result of RunningInput for one tick; None means no matching button went down.
        /// </summary>
        private enum RunnerInput
        {
            Advance,
            Return,
            AdvanceAll,
            ReturnAll,
            None
        }

        /// <summary>
        /// Removes everything the constructor and RegisterDelegates attached, and disposes the
        /// validator.
        /// </summary>
        public void Dispose()
        {
            // The model may already be invalid during teardown, so its handlers are removed only
            // when IsValid reports true.
            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
            }

            _runValidator.Dispose();

            UnregisterDelegates();
        }

        void RegisterDelegates()
        {
            // A second call without an unregister in between returns here, so no handler is
            // attached twice.
            if (_isRegistered) { return; }
            _isRegistered = true;
            ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent += OnPickOffIntent;
            ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
            ManagerSingleton<BallGameModel>.Instance.OnOut += OnOut;
            ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent += OnOffenseEvent;
            ManagerSingleton<BallGameModel>.Instance.OnPitchStarted += OnPitchStarted;
            ManagerSingleton<BallGameModel>.Instance.OnFoulTip += OnFoulTip;
            ManagerSingleton<BallGameModel>.Instance.OnRunToNextBase += OnRunToNextBase;
            ManagerSingleton<BallGameModel>.Instance.OnReturnToPreviousBase += OnReturnToPreviousBase;
            ManagerSingleton<BallGameModel>.Instance.OnStealAttempt += OnStealAttempt;
            ManagerSingleton<BallGameModel>.Instance.OnBetweenHalfInningStarted += OnBetweenHalfInningStarted;
            ManagerSingleton<BallGameModel>.Instance.OnOutroStarted += OnOutroStarted;
            ManagerSingleton<BallGameModel>.Instance.OnBallCaught += OnBallCaught;
            ManagerSingleton<BallGameModel>.Instance.OnCatchFailed += OnCatchFailed;
            ManagerSingleton<BallGameModel>.Instance.OnBallFellInPlay += OnBallFirstGroundBounce;
            ManagerSingleton<BallGameModel>.Instance.OnOverthrow += OnOverthrow;
            ManagerSingleton<BallGameModel>.Instance.OnInfieldFly += OnInfieldFly;
            // Ball-thrown notifications use Add/Remove methods on the model rather than an event,
            // which is why UnregisterDelegates calls RemoveOnBallThrown.
            ManagerSingleton<BallGameModel>.Instance.AddOnBallThrown(OnBallThrown);
            _executer.OnLogic += Execute;
        }

        void UnregisterDelegates()
        {
            if (!_isRegistered) { return; }
            _isRegistered = false;
            // Only the model's handlers depend on IsValid; the _executer unsubscription below runs
            // whether or not the model is still valid.
            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent -= OnPickOffIntent;
                ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
                ManagerSingleton<BallGameModel>.Instance.OnOut -= OnOut;
                ManagerSingleton<BallGameModel>.Instance.OnOffenseEvent -= OnOffenseEvent;
                ManagerSingleton<BallGameModel>.Instance.OnPitchStarted -= OnPitchStarted;
                ManagerSingleton<BallGameModel>.Instance.OnBallCaught -= OnBallCaught;
                ManagerSingleton<BallGameModel>.Instance.OnCatchFailed -= OnCatchFailed;
                ManagerSingleton<BallGameModel>.Instance.OnFoulTip -= OnFoulTip;
                ManagerSingleton<BallGameModel>.Instance.OnRunToNextBase -= OnRunToNextBase;
                ManagerSingleton<BallGameModel>.Instance.OnReturnToPreviousBase -= OnReturnToPreviousBase;
                ManagerSingleton<BallGameModel>.Instance.OnStealAttempt -= OnStealAttempt;
                ManagerSingleton<BallGameModel>.Instance.OnBetweenHalfInningStarted -= OnBetweenHalfInningStarted;
                ManagerSingleton<BallGameModel>.Instance.OnOutroStarted -= OnOutroStarted;
                ManagerSingleton<BallGameModel>.Instance.OnBallFellInPlay -= OnBallFirstGroundBounce;
                ManagerSingleton<BallGameModel>.Instance.OnOverthrow -= OnOverthrow;
                ManagerSingleton<BallGameModel>.Instance.OnInfieldFly -= OnInfieldFly;
                ManagerSingleton<BallGameModel>.Instance.RemoveOnBallThrown(OnBallThrown);
            }
            _executer.OnLogic -= Execute;
        }

        /// <summary>
        /// Sets batted-in and retired runners back to Inactive, the state InitNewRunner draws from.
        /// When removeRunnersOnBase is true, the runners still on the field are also removed as
        /// Inactive.
        /// </summary>
        public void CleanupRunners(bool removeRunnersOnBase)
        {
            ClearRunnersBattedIn();
            ClearRunnersRetired();
            if (removeRunnersOnBase)
            {
                RemoveAllRunners();
            }
        }

        /// <summary>
        /// Sets the responsible pitcher on the first inactive runner. InitNewRunner then takes
        /// InactiveRunners.First() again, so that runner is the one activated as long as the first
        /// entry is unchanged. First() throws when no inactive runner is left.
        /// </summary>
        public void DebugAddPlayerToBase(eBaseType startingBase)
        {
            Runner nextRunner = _runnerCollection.InactiveRunners.First();
            nextRunner.ResponsiblePitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcherEntry();
            InitNewRunner(ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry(),
                ManagerSingleton<BallGameModel>.Instance.OffenseUniform, startingBase);
        }

        public void AddRunnerToBase(LineupCard.BatterEntry runner, eBaseType startingBase)
        {
            InitNewRunner(runner, ManagerSingleton<BallGameModel>.Instance.OffenseUniform, startingBase);
        }

        /// <summary>
        /// Runs once per logic tick through _executer.OnLogic.
        /// </summary>
        void Execute(float deltaTime)
        {
            var offensiveUser = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense();
            // Buttons are read only for an offense user whose device is neither Ai nor
            // LocalUserCount.
            if (offensiveUser.Device != GameFramework.Device.Ai && offensiveUser.Device != GameFramework.Device.LocalUserCount)
            {
                // Outside fielding mode, only a steal can be ordered. In fielding mode, the full
                // set of advance, return, advance-all and return-all commands applies.
                if (!ManagerSingleton<BallGameModel>.Instance.FieldingMode)
                {
                    HandleBaseStealingInputs();
                }
                else
                {
                    HandleBaseRunningInputs();
                }
            }
            // The validator ticks whenever DispatchersShouldRun is true, whether or not any input
            // was read above.
            if (ManagerSingleton<BallGameModel>.Instance.DispatchersShouldRun)
            {
                _runValidator.Execute();
            }
        }

        /// <summary>
        /// A new batter gets a fresh runner at home plate, but never on an observer. In multiplayer
        /// the observer flag is checked again at every reset, so a client that stops observing
        /// registers its handlers at its next reset, and one that starts observing drops them.
        /// </summary>
        public void OnPlayReset(bool newHalfInning, bool newBatter)
        {
            if (newBatter && !IsNetworkObserver)
            {
                InitNewRunner(ManagerSingleton<BallGameModel>.Instance.GetCurrentBatterEntry(),
                                ManagerSingleton<BallGameModel>.Instance.OffenseUniform, eBaseType.ke_HomePlate);
            }
            if (IsMultiplayer)
            {
                if (IsNetworkObserver)
                {
                    UnregisterDelegates();
                }
                else
                {
                    RegisterDelegates();
                }
            }
        }

        void OnRestoreInProgressGame()
        {
            // Passes false for both flags, so no runner is created and only the multiplayer
            // registration check runs. Outside multiplayer this does nothing.
            OnPlayReset(false, false);
        }

        /// <summary>
        /// Subscribes to base touches before activation, so every touch of the new runner reaches
        /// OnRunnerTouchedBase. RemoveRunner removes this subscription. First() throws when every
        /// runner is already in use.
        /// </summary>
        void InitNewRunner(LineupCard.BatterEntry lineupEntry, UniformInfo uniform, eBaseType currentBase)
        {
            Runner nextRunner = _runnerCollection.InactiveRunners.First();
            nextRunner.OnBaseTouched += OnRunnerTouchedBase;
            nextRunner.ActivateNewRunner(lineupEntry, uniform, currentBase);
        }

        /// <summary>
        /// Only rewrites ActiveState, walking the given list by index; the runners' OnBaseTouched
        /// subscriptions are left as they are.
        /// </summary>
        private void ClearRunnersFromList(List<Runner> runners)
        {
            for (int i = 0; i < runners.Count; i++)
            {
                runners[i].ActiveState = Runner.eActiveState.Inactive;
            }
        }

        void ClearRunnersBattedIn()
        {
            ClearRunnersFromList(_runnerCollection.BattedInRunners.List());
        }

        void ClearRunnersRetired()
        {
            ClearRunnersFromList(_runnerCollection.RetiredRunners.List());
        }

        /// <summary>
        /// Every touch is forwarded to the model. Only a home plate touch scores the runner here.
        /// </summary>
        void OnRunnerTouchedBase(Runner runner, Base touchedBase)
        {
            ManagerSingleton<BallGameModel>.Instance.DispatchRunnerTouchedBase(runner, touchedBase.BaseType);
            if (touchedBase.BaseType == eBaseType.ke_HomePlate)
            {
                // Records whether the scoring runner arrived sliding, before ScoreRunner removes
                // it.
                ManagerSingleton<BallGameModel>.Instance.ClosePlayRunHasScored = runner.IsSliding;
                ScoreRunner(runner);
            }
        }

        /// <summary>
        /// Removing the runner as BattedIn also unsubscribes OnRunnerTouchedBase, so another home
        /// plate touch by the same runner cannot score it twice.
        /// </summary>
        void ScoreRunner(Runner runner)
        {
            RemoveRunner(runner, Runner.eActiveState.BattedIn);
            // On a home run the scored runner gets no happy mood here and is not sent to the
            // dugout.
            if (!ManagerSingleton<BallGameModel>.Instance.IsBallHomeRun)
            {
                FacialAnimHelper.UpdateFacialMood(FacialAnimHelper.AnimType.Happy, runner);
                runner.GoBackToDugout(Character.eReturnToDugoutReason.RunScored);
            }
            // Runs are submitted for validation only while a play is live: the third out ends it,
            // though the ball game leaves its play state only on its next tick.
            if (ManagerSingleton<BallGameModel>.Instance.PlayActive && !ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
            {
                _runValidator.SubmitRun(runner);
            }
        }

        /// <summary>
        /// Handles a runner being put out: ends any run-down, retires the runner and sends it to
        /// the dugout.
        /// </summary>
        void OnOut(Runner runner, eOutType outType, int playOutCount)
        {
            // The run-down end is dispatched first, while the runner is still active.
            if (runner.IsInRunDown)
            {
                ManagerSingleton<BallGameModel>.Instance.DispatchRunDownEnded(runner);
            }
            FacialAnimHelper.UpdateFacialMood(FacialAnimHelper.AnimType.Frustrated, runner);
            RemoveRunner(runner, Runner.eActiveState.Retired);
            // OutReason is set after the runner is retired and before it heads to the dugout.
            runner.OutReason = outType;
            runner.GoBackToDugout(Character.eReturnToDugoutReason.Out);
        }

        /// <summary>
        /// Public entry point used by every removal path here. It always unsubscribes before
        /// changing state, and removing a handler that is not attached leaves the event unchanged.
        /// </summary>
        public void RemoveRunner(Runner runner, Runner.eActiveState newState)
        {
            runner.OnBaseTouched -= OnRunnerTouchedBase;
            runner.ActiveState = newState;
        }

        void RemoveAllRunners()
        {
            foreach (Runner runner in _runnerCollection.ActiveRunnersReverse.List())
            {
                RemoveRunner(runner, Runner.eActiveState.Inactive);
            }
        }

        /// <summary>
        /// Returns the first active runner, in ActiveRunners order, whose NextBase is the given
        /// base, or null when none matches.
        /// </summary>
        public Runner GetRunnerWithNextBase(eBaseType baseType)
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                if (runner.NextBase.BaseType == baseType)
                {
                    return runner;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetRunnerWithNextBase, but matches on IsAtLocation.
        /// </summary>
        public Runner GetRunnerAtLocation(eBaseType baseType)
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                if (runner.IsAtLocation(baseType))
                {
                    return runner;
                }
            }
            return null;
        }

        void OnWalk()
        {
            AwardFirstBaseToBatter();
        }

        /// <summary>
        /// Walks the runners in ActiveRunnersReverse order and moves only those flagged
        /// IsForcedOut, one base each; runners that are not forced stay put. With the bases loaded,
        /// for example, every runner is forced and each walks one base.
        /// </summary>
        void AwardFirstBaseToBatter()
        {
            foreach (Runner runner in _runnerCollection.ActiveRunnersReverse)
            {
                if (runner.IsForcedOut)
                {
                    runner.WalkToNextBase();
                }
            }
        }

        /// <summary>
        /// Builds a bit mask from each non-batter's NextBase: second base adds 1 (a runner on
        /// first), third adds 2, and home adds 4. Runners on first and third have next bases second
        /// and home, giving 1 + 4 = 5, which is cast to RunnersOnBase.
        /// </summary>
        public RunnersOnBase GetRunnersOnBase()
        {
            int result = 0;
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                if (!runner.IsBatter)
                {
                    result += (runner.NextBase.BaseType == eBaseType.ke_SecondBase ? 1 : 0);
                    result += (runner.NextBase.BaseType == eBaseType.ke_ThirdBase ? 2 : 0);
                    result += (runner.NextBase.BaseType == eBaseType.ke_HomePlate ? 4 : 0);
                }
            }
            return (RunnersOnBase)result;
        }

        public void OnBetweenHalfInningStarted()
        {
            // Same cleanup as OnOutroStarted: every runner still active is sent off the field.
            ForceRunnerToDugout();
        }

        void OnOutroStarted()
        {
            ForceRunnerToDugout();
        }

        void ForceRunnerToDugout()
        {
            // Iterates a copied list, since removing runners alters the active collection.
            foreach (Runner runner in _runnerCollection.ActiveRunners.List())
            {
                // Retired with reason None. Unlike OnOut, no OutReason or mood is set.
                RemoveRunner(runner, Runner.eActiveState.Retired);
                runner.GoBackToDugout(Character.eReturnToDugoutReason.None);
            }
        }

        /// <summary>
        /// Not subscribed in RegisterDelegates; callers invoke it directly. Both the runner and its
        /// controller are told, and the IsDispatchable filter used by the other forwarders is not
        /// applied.
        /// </summary>
        public void OnBallHit(eHitType hitType)
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                runner.OnBallHit(hitType);
                runner.RunnerController.OnBallHit(hitType);
            }
        }

        /// <summary>
        /// Places every runner by its StartBase plus the dead ball's free bases, so runners are set
        /// from where they began the play, not where they stopped.
        /// </summary>
        void OnBallDead(eDeadBallType deadBallType)
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners.List())
            {
                uint baseCount = deadBallType.FreeBaseCount();
                eBaseType runnerBase = ((eBaseType)runner.StartBase.Type).AddBases(baseCount);
                // With no free bases, a batter who starts at home plate comes back as home plate.
                // The baseCount != 0 check keeps that case from counting as a run, so the batter
                // is set back on home plate instead.
                bool runnerScored = runnerBase == eBaseType.ke_HomePlate && baseCount != 0;
                if (runnerScored)
                {
                    ScoreRunner(runner);
                }
                else
                {
                    // The runner is put directly on the computed base and idled, with no run
                    // animation.
                    runner.CurrentBase = Bases[(int)runnerBase];
                    runner.ForceIdle();
                }
            }

            // Runners who scored during the play are re-placed when their start base plus the free
            // bases falls short of home. For example, a runner who started on first and scored,
            // with one free base awarded, goes back to second, is activated again and is
            // re-subscribed to base touches.
            foreach (Runner battedInRunner in _runnerCollection.BattedInRunners.List())
            {
                uint baseCount = deadBallType.FreeBaseCount();
                eBaseType runnerBase = ((eBaseType)battedInRunner.StartBase.Type).AddBases(baseCount);
                if (runnerBase != eBaseType.ke_HomePlate)
                {
                    battedInRunner.CurrentBase = Bases[(int)runnerBase];
                    battedInRunner.SetPosition_XZ(battedInRunner.CurrentBase.GetXZPosition());
                    battedInRunner.ForceIdle();
                    battedInRunner.ActiveState = Runner.eActiveState.Active;
                    battedInRunner.OnBaseTouched += OnRunnerTouchedBase;
                }
            }
            // The batter's award is handled last, after every runner has been repositioned,
            // through the same forced-runner walk used for a walk.
            if (deadBallType.AwardFirstBaseToBatter(ManagerSingleton<BallGameModel>.Instance.CurrentBatter))
            {
                AwardFirstBaseToBatter();
            }
        }

        /// <summary>
        /// Only controllers reporting IsDispatchable are told about the failed catch.
        /// </summary>
        public void OnCatchFailed(Fielder failedCatcher, bool isError, bool isStunned, bool ballTouched)
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                if (runner.RunnerController.IsDispatchable)
                {
                    runner.RunnerController.OnCatchFailed(isError, failedCatcher);
                }
            }
        }

        /// <summary>
        /// Of all offense events, only Walk is acted on here.
        /// </summary>
        public void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
        {
            if (offenseEvent == eOffenseEvent.Walk)
            {
                OnWalk();
            }
        }

        /// <returns>Returns false if a runner is already occuppying the base.</returns>
        public bool IsBaseOpen(Runner runner, eBaseType theBase)
        {
            // Another runner takes the base if it stands on it with no target, or with its target
            // equal to its current base, or if it is heading there as both NextBase and
            // TargetBase. The asking runner itself is skipped. A runner on second with TargetBase
            // null, for example, closes second to everyone else.
            bool isBaseOpen = true;
            foreach (Runner active in _runnerCollection.ActiveRunners)
            {
                if (active != runner)
                {
                    if (active.CurrentBase.BaseType == theBase)
                    {
                        if (active.TargetBase == null || active.TargetBase == active.CurrentBase)
                        {
                            isBaseOpen = false;
                            break;
                        }
                    }
                    if (active.NextBase.BaseType == theBase && active.TargetBase != null && active.TargetBase.BaseType == theBase)
                    {
                        isBaseOpen = false;
                    }
                }
                if (!isBaseOpen)
                {
                    break;
                }
            }
            return isBaseOpen;
        }

        /// <summary>
        /// A runner standing at home plate always gets true.
        /// </summary>
        public bool IsPreviousBaseOpen(Runner runner)
        {
            if (runner.CurrentBase.Type != eThrowLocation.ke_HomePlate)
            {
                foreach (Runner active in _runnerCollection.ActiveRunnersReverse)
                {
                    // For each runner that CompareStartBase orders below this one, the base behind
                    // counts as taken unless that runner's NextBase or TargetBase type is lower
                    // than this runner's current base. The first runner that fails this makes the
                    // method return false.
                    if (_runnerCollection.CompareStartBase(runner, active) < 0)
                    {
                        bool activeRunnerInposition = active.NextBase.Type < runner.CurrentBase.Type;
                        bool activeRunnerGoingTo = active.TargetBase != null && active.TargetBase.Type < runner.CurrentBase.Type;
                        if (!activeRunnerInposition && !activeRunnerGoingTo)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        private bool BallWasHitAndNotCatched()
        {
            return Baseball.IsHit;
        }

        /// <summary>
        /// Lets AI runners decide to steal when the pitch starts; the batter never steals.
        /// </summary>
        public void OnPitchStarted()
        {
            Runner lastRunner = null;
            foreach (Runner active in _runnerCollection.ActiveRunners)
            {
                // A runner is skipped only when the previous runner in iteration order started on
                // this runner's next base and has no target, which means the base ahead is held.
                if (lastRunner == null || lastRunner.StartBase != active.NextBase || lastRunner.TargetBase != null)
                {
                    if (!active.IsBatting)
                    {
                        if (active.RunnerController.ShouldSteal())
                        {
                            ManagerSingleton<BallGameModel>.Instance.DispatchStealAttempt((eBaseType)active.NextBase.Type, active, false);
                        }
                    }
                }
                lastRunner = active;
            }
        }

        public void OnBallCaught(Fielder ballCatcher)
        {
            // Reacts only in fielding mode while a play is live.
            if (ManagerSingleton<BallGameModel>.Instance.FieldingMode && ManagerSingleton<BallGameModel>.Instance.PlayActive)
            {
                List<Runner> activeRunners = _runnerCollection.GetActiveRunners();
                for (int i = 0; i < activeRunners.Count; ++i)
                {
                    // The sacrifice flag is true only in sacrifice mode and only when this is the
                    // ball's first catch.
                    activeRunners[i].RunnerController.OnBallCaught(ballCatcher, ManagerSingleton<BallGameModel>.Instance.SacrificeMode && Baseball.CatchCount == 1);
                }
            }
        }

        void OnBallFirstGroundBounce()
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                // Forced runners react to the bounce even when their controller is not
                // dispatchable.
                if (runner.RunnerController.IsDispatchable || runner.IsForcedOut)
                {
                    runner.RunnerController.OnBallTouchedGround();
                }
            }
        }

        /// <summary>
        /// Forwarded only to dispatchable controllers.
        /// </summary>
        void OnOverthrow(eThrowLocation throwLocation, Vector3 ballVelocity)
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                if (runner.RunnerController.IsDispatchable)
                {
                    runner.RunnerController.OnOverthrow(throwLocation, ballVelocity);
                }
            }
        }

        /// <summary>
        /// Forwarded only to dispatchable controllers.
        /// </summary>
        void OnInfieldFly()
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                if (runner.RunnerController.IsDispatchable)
                {
                    runner.RunnerController.OnInfieldFly();
                }
            }
        }

        /// <summary>
        /// Registered through AddOnBallThrown; forwarded only to dispatchable controllers.
        /// </summary>
        void OnBallThrown(eThrowLocation throwLocation, eThrowType throwType)
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                if (runner.RunnerController.IsDispatchable)
                {
                    runner.RunnerController.OnBallThrown(throwLocation, throwType);
                }
            }
        }

        public void OnFoulTip()
        {
            foreach (Runner runner in _runnerCollection.ActiveRunners)
            {
                // A StartBase of home plate marks the batter. Every other runner that is not
                // stealing goes back to its current base.
                if (runner.StartBase.Type != eThrowLocation.ke_HomePlate && !runner.IsStealing)
                {
                    runner.ReturnToCurrentBase();
                }
            }
        }

        public void OnStealAttempt(eBaseType stolenBase, Runner runner)
        {
            foreach (Runner active in _runnerCollection.ActiveRunners)
            {
                // Every non-batter with no target base goes back to its current base. Runners that
                // already have a target, such as one that is already running, keep going.
                if ((active.StartBase.Type != eThrowLocation.ke_HomePlate) && (active.TargetBase == null))
                {
                    active.ReturnToCurrentBase();
                }
            }
        }

        public void DispatchInputCommandReceived(Runner runner)
        {
            // Needs no null check, because the event starts as an empty lambda.
            OnInputReceived(runner);
        }

        /// <summary>
        /// Starts the runner moving, then pushes a runner standing on its target base along when
        /// this runner is forced or user-controlled.
        /// </summary>
        public void OnRunToNextBase(Runner runner, bool userInput, bool steal, bool takeDouble)
        {
            if (userInput)
            {
                // A user command takes the runner away from its AI.
                runner.RunnerController.OverrideAi();
            }
            // Both steal flags are set before the run starts, and they are also reset to false on
            // a plain advance.
            runner.StealAttempt = steal;
            runner.IsStealing = steal;
            if (steal)
            {
                runner.StealNextBase();
            }
            else if (takeDouble)
            {
                runner.RunDouble();
            }
            else
            {
                runner.RunToNextBase();
            }

            // Check if this runner needs to force out the next runner
            if (runner.IsForcedOut || !runner.IsAIControlled())
            {
                // A runner heading only to its halfway target does not push the runner ahead.
                if (runner.CurrentAction == null || runner.CurrentAction.ActionType != eActionType.GoToHalfwayTarget)
                {
                    Runner runnerAtNextBase = GetRunnerAtNextBase(runner);
                    if (runnerAtNextBase != null)
                    {
                        // The runner ahead is pushed only from a base below third, and only if it
                        // is neither sliding nor veering.
                        if (!runnerAtNextBase.IsSliding && runnerAtNextBase.CurrentBase.BaseType < eBaseType.ke_ThirdBase &&
                            !runnerAtNextBase.IsVeering)
                        {
                            // Passes takeDouble as false, so the pushed runner goes one base, with
                            // the same userInput and steal flags.
                            ManagerSingleton<BallGameModel>.Instance.DispatchRunToNextBase(runnerAtNextBase, userInput, steal, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Always overrides the AI, whatever userInput says.
        /// </summary>
        public void OnReturnToPreviousBase(Runner runner, eThrowLocation location, bool userInput)
        {
            runner.RunnerController.OverrideAi();

            // A location equal to the current base means return to it. One type lower means the
            // base before it; for example, location 1 with current base type 2 calls
            // ReturnToPreviousBase. Any other location is ignored.
            if (location == runner.CurrentBase.Type)
            {
                runner.ReturnToCurrentBase();
            }
            else if ((int)location == (int)runner.CurrentBase.Type - 1)
            {
                runner.ReturnToPreviousBase();
            }
        }

        /// <summary>
        /// Finds the runner that CompareStartBase orders above this one and that stands on this
        /// runner's TargetBase, or returns null.
        /// </summary>
        Runner GetRunnerAtNextBase(Runner runner)
        {
            foreach (Runner active in _runnerCollection.ActiveRunners)
            {
                if (_runnerCollection.CompareStartBase(runner, active) > 0 && active.CurrentBase == runner.TargetBase)
                {
                    return active;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the runner that CompareStartBase orders below this one and that targets this
        /// runner's current base, or returns null.
        /// </summary>
        Runner GetRunnerTargettingCurrentBase(Runner runner)
        {
            foreach (Runner active in _runnerCollection.ActiveRunners)
            {
                if (_runnerCollection.CompareStartBase(runner, active) < 0 && active.TargetBase == runner.CurrentBase)
                {
                    return active;
                }
            }
            return null;
        }

        /// <summary>
        /// Runners react to the pick-off through their controllers, and the batter's controller is
        /// reset.
        /// </summary>
        void OnPickOffIntent(eThrowLocation LocationType)
        {
            foreach (Runner active in _runnerCollection.ActiveRunners)
            {
                if (!active.IsBatting)
                {
                    active.RunnerController.OnPickOff();
                }
                else
                {
                    active.BatterController.Reset();
                }
            }
        }

        /// <summary>
        /// A quadrant selection names a base, and then Advance is checked before Return. With no
        /// quadrant, the left bumper means AdvanceAll and is checked before the right bumper,
        /// ReturnAll. Only button-down presses count, so a held button gives one command.
        /// </summary>
        RunnerInput RunningInput(out eThrowLocation targetBase)
        {
            targetBase = eThrowLocation.ke_None;
            RunnerInput input = RunnerInput.None;
            int offenseDevice = (int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device;

            targetBase = InputUtils.GetTargetBaseFromQuandrant(offenseDevice, false, false);
            if (targetBase != eThrowLocation.ke_None)
            {
                if (InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.Running_Advance, offenseDevice), false))
                {
                    input = RunnerInput.Advance;
                }
                else if (InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.Running_Return, offenseDevice), false))
                {
                    input = RunnerInput.Return;
                }
            }
            else if (InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_LeftBumper, offenseDevice), false))
            {
                input = RunnerInput.AdvanceAll;
            }
            else if (InputManagerAbstractionLayer.Instance.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_RightBumper, offenseDevice), false))
            {
                input = RunnerInput.ReturnAll;
            }
            return input;
        }

        void HandleBaseRunningInputs()
        {
            eThrowLocation targetBase;
            RunnerInput input = RunningInput(out targetBase);
            if (input == RunnerInput.Advance)
            {
                // Each single-base command affects at most one runner; the eBaseType overloads
                // stop at the first match.
                AdvanceToBase(targetBase.GetBase());
            }
            else if (input == RunnerInput.Return)
            {
                ReturnToBase(targetBase.GetBase());
            }
            else if (input == RunnerInput.AdvanceAll)
            {
                AdvanceAllRunnerToNextBase();
            }
            else if (input == RunnerInput.ReturnAll)
            {
                ReturnAllRunnerToPreviousBase();
            }
        }

        public void HandleBaseStealingInputs()
        {
            eThrowLocation targetBase;
            RunnerInput input = RunningInput(out targetBase);
            if (input == RunnerInput.Advance)
            {
                // Only Advance has an effect in steal mode, and it is turned into a steal of the
                // selected base.
                StealBase(targetBase.GetBase());
            }
        }

        void ReturnAllRunnerToPreviousBase()
        {
            // Issues a return command to every active runner, in reverse order.
            foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunnersReverse)
            {
                ReturnToBase(runner);
            }
        }

        void AdvanceAllRunnerToNextBase()
        {
            // Issues an advance command to every active runner, in collection order.
            foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners)
            {
                AdvanceToBase(runner);
            }
        }

        public void AdvanceToBase(eBaseType targetBase)
        {
            // The runner chosen either has targetBase as its NextBase while not already heading
            // there, or is halfway running. Failing that, it is the runner whose NextBase and
            // heading both equal the base PreviousBaseLimitToFirstBase gives. For example, a
            // runner on second with no target heads for third when third is selected. Only the
            // first match moves.
            eBaseType nextBase = targetBase.PreviousBaseLimitToFirstBase();
            foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners)
            {
                eBaseType runningToBase = runner.TargetBase == null ? runner.CurrentBase.BaseType : runner.TargetBase.BaseType;
                if ((runner.NextBase.BaseType == targetBase && (runningToBase != targetBase || runner.IsHalfwayRunning)) ||
                     (runner.NextBase.BaseType == nextBase && runningToBase == nextBase))
                {
                    AdvanceToBase(runner);
                    break;
                }
            }
        }

        public void StealBase(eBaseType targetBase)
        {
            // Steals with the first runner whose NextBase is the selected base.
            foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners)
            {
                if (runner.NextBase.BaseType == targetBase)
                {
                    StealBase(runner);
                    break;
                }
            }
        }

        public void ReturnToBase(eBaseType targetBase)
        {
            // Reverse order, skipping runners at home plate. The chosen runner stands on the
            // selected base without heading there, or stands on and heads for the base
            // NextBaseLimitToHomePlate gives. Only the first match moves.
            eBaseType nextBase = targetBase.NextBaseLimitToHomePlate();
            foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunnersReverse)
            {
                eBaseType runningToBase = runner.TargetBase == null ? runner.CurrentBase.BaseType : runner.TargetBase.BaseType;
                if (runner.CurrentBase.BaseType != eBaseType.ke_HomePlate)
                {
                    if ((runner.CurrentBase.BaseType == targetBase && (runningToBase != targetBase)) ||
                         (runner.CurrentBase.BaseType == nextBase && runningToBase == nextBase))
                    {
                        ReturnToBase(runner);
                        break;
                    }
                }
            }
        }

        public void StealBase(Runner runner)
        {
            var pitcher = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
            // A steal is accepted only after the pitcher has started the pitch and before the
            // pitch is caught.
            if (pitcher.PitchStarted && !ManagerSingleton<BallGameModel>.Instance.WasPitchCaught)
            {
                runner.RunnerController.UserStealBase();
            }
        }

        public void AdvanceToBase(Runner runner)
        {
            runner.RunnerController.UserAdvanceToBase();
        }

        public void ReturnToBase(Runner runner)
        {
            runner.RunnerController.UserReturnToBase();
        }

        /// <summary>
        /// Returns the runner closest to the fielder by squared XZ distance, or null for an empty
        /// list. The empty check matters because Aggregate throws on an empty sequence.
        /// </summary>
        public static Runner GetClosestRunnerToFielder(List<Runner> runnersList, Fielder fielder)
        {
            if (runnersList.Count > 0)
            {
                Vector2 fielderPos = fielder.GetXZPosition();
                // Aggregate starts from the first element. The closer runner replaces the current
                // best only when strictly nearer, so on a tie the earlier runner wins.
                return runnersList.Aggregate((curmin, x) => curmin == null || x.GetXZPosition().SqrDistanceTo(fielderPos) < curmin.GetXZPosition().SqrDistanceTo(fielderPos) ? x : curmin);
            }
            return null;
        }
    }
}
