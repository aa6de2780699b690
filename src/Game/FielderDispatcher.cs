/*
 * Runs the defensive side of a play: which fielder the user controls, where fielders stand before
 * each pitch, who covers each base, and how a rundown is staffed. At construction it subscribes to
 * BallGameModel's play-reset, restore, catch-failed and substitution events. Unless the local game
 * is a network observer, it also subscribes to dead-ball, camera-mode and rundown-start events,
 * and each play reset of an online game re-evaluates that second group. Most queries read live
 * state through the BallGameModel singleton's fielder collection, bases and baseball. A catch goes
 * through OnBallCaught, which records outs and may dispatch a rundown start; that event comes back
 * to OnRunDownStarted to assign a chaser, base defenders and backing covers at both ends.
 */
namespace Game {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using UnityEngine;
    using GameFramework;



    public class FielderDispatcher : IDisposable {



        /// <summary>
        /// Height added to the pitcher's default Y whenever the fielding camera is not active.
        /// SetPitcherOnMound also uses it as an absolute Y.
        /// </summary>
        const float kPitcherFloatingHeightMeter = 0.26f;

        /// <summary>
        /// Margin SendFielderToFence keeps between the fielder's goal and the point where the ball
        /// leaves the field. It is compared squared, so 2.0 becomes 4.0.
        /// </summary>
        const float kDistanceAwayFromFence = 2.0f;

        /// <summary>
        /// Upper bounds for the per-fielder start delays of the scripted walks. Each fielder's
        /// delay is this value scaled by a draw from the simulation's random generator, which
        /// staggers when fielders set off.
        /// </summary>
        const float kScriptedEventToFieldDelay = 1.5f;
        const float kScriptedEventToBenchDelay = 0.5f;

        /// <summary>
        /// Action slot indices. Covering-location slots start at 2, so GetIndex maps a throw
        /// location whose enum value is 1 to slot 3.
        /// </summary>
        const int kActionStartIndex_CoveringLocation = 2;

        const int kActionStartIndex_CatchingBall = 0;

        const int kActionStartIndex_Other = 1;

        /// <summary>
        /// CatchErrorAllowed stays true only while fewer than this many catch errors have been
        /// counted. OnPlayReset clears the count.
        /// </summary>
        const int kMaxErrorCount = 1;

        /// <summary>
        /// Squared form of a 0.3-unit radius, so ShouldFielderMoveBackToBase can compare against
        /// squared distances without a square root.
        /// </summary>
        const float kMinimumCoveringFielderDistanceToBase_squared = 0.09f;

        /// <summary>
        /// Written only through the FocusedFielder setter. OnBallDead reads it directly.
        /// </summary>
        Fielder _focusedFielder;

        /// <summary>
        /// Indexed by (int)eDefensePosition, both here and in the snapshots array.
        /// </summary>
        FielderCollection _fielders;

        /// <summary>
        /// Transforms indexed by (int)eDefensePosition. They supply each fielder's pre-pitch spot
        /// and the pitcher's base Y.
        /// </summary>
        Transform[] _defaultFielderPositions;

        /// <summary>
        /// Number of catch errors in the current play. OnCatchFailed increments it and OnPlayReset
        /// zeroes it.
        /// </summary>
        int _catchErrorCount;

        /// <summary>
        /// Makes RegisterDelegates and UnregisterDelegates idempotent, because OnPlayReset may call
        /// either one on every reset of an online game.
        /// </summary>
        bool _isRegistered;

        /// <summary>
        /// Stores a fielder's movement target and behavior-tree role, so both can be restored after
        /// the user gives up control of that fielder. A zero MovePos means no action target was
        /// recorded.
        /// </summary>
        public class FielderSnapshotData {
            public Vector3 MovePos;
            public eRole Role;
            public FielderSnapshotData(Vector3 pos, eRole role)
            {
                this.MovePos = pos;
                this.Role = role;
            }
        }

        /// <summary>
        /// Pairs a fielder with an action. Both values are fixed at construction because the
        /// setters are private.
        /// </summary>
        public struct ActionInfo {

            private Fielder _fielder;
            private FielderAction _action;

            public ActionInfo(Fielder fielder, FielderAction action) {
                _fielder = fielder;
                _action = action;
            }

            public Fielder Fielder {
                get { return _fielder; }
                private set { _fielder = value; }
            }


            public FielderAction Action {
                get { return _action; }
                private set { _action = value; }
            }
        }

        /// <summary>
        /// Indexed by defensive position. Entries stay null until UpdateFielderSnapShots runs, and
        /// SwitchFocusedFielder reads an entry without a null check, so a snapshot must be taken
        /// first.
        /// </summary>
        FielderSnapshotData[] snapshots;

        /// <summary>
        /// AllowFielderSwitching starts true so that the first focus assignment is not ignored by
        /// the FocusedFielder setter.
        /// </summary>
        public FielderDispatcher(IExecute executer, FielderCollection fielders, Transform[] defaultFielderPositions) {
        
            _fielders = fielders;
            _defaultFielderPositions = defaultFielderPositions;
            _catchErrorCount = 0;
            AllowFielderSwitching = true;

			// Sized to the collection's count. Each slot is addressed by a fielder's
			// DefensivePosition, so every position value must be below Count.
			this.snapshots = new FielderSnapshotData[this._fielders.Count];

            ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
            ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;
            ManagerSingleton<BallGameModel>.Instance.OnCatchFailed += OnCatchFailed;
            ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution += OnBatterSubstitution;

            // Observers of an online game do not handle dead balls, camera changes or rundown
            // starts. OnPlayReset can register or unregister these later if the observer status
            // changes.
            if (!this.IsNetworkObserver)
            {
                RegisterDelegates();
            }
        }


        /// <summary>
        /// Read from the model on every access, so it follows any change to the observer status
        /// during the game.
        /// </summary>
        public bool IsNetworkObserver
        {
            get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
        }

        public float UserControlReactionDelay { get; set; }

        public bool AllowFielderSwitching { get; set; }

        /// <summary>
        /// The setter does nothing if the value is unchanged or if AllowFielderSwitching is false
        /// on the dispatcher held by BallGameModel. While switching is off, every assignment is
        /// dropped silently, including a reset to null. An accepted change raises the model's
        /// focused-fielder-changed event.
        /// </summary>
        public Fielder FocusedFielder {
            get { return _focusedFielder; }
            private set {
                if( _focusedFielder != value && ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.AllowFielderSwitching ) {
                    _focusedFielder = value;
                    ManagerSingleton<BallGameModel>.Instance.DispatchFocusedFielderChanged( _focusedFielder );
                }
            }
        }

        /// <summary>
        /// Uses the setter, so it has no effect while fielder switching is disabled.
        /// </summary>
        public void ClearFocusedFielder() {
            FocusedFielder = null;
        }

        /// <summary>
        /// With kMaxErrorCount at 1, this is true until the first error of the play is counted.
        /// </summary>
        public bool CatchErrorAllowed { get { return _catchErrorCount < kMaxErrorCount; } }

        Baseball Baseball { get { return ManagerSingleton<BallGameModel>.Instance.Baseball; } }

        Base[] Bases { get { return ManagerSingleton<BallGameModel>.Instance.Bases; } }

        /// <summary>
        /// The model singleton may already be gone at teardown, so IsValid is checked before
        /// unsubscribing. UnregisterDelegates does its own validity checks.
        /// </summary>
        public void Dispose() {

            if (ManagerSingleton<BallGameModel>.IsValid()) {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
                ManagerSingleton<BallGameModel>.Instance.OnCatchFailed -= OnCatchFailed;
				ManagerSingleton<BallGameModel>.Instance.OnBatterSubstitution -= OnBatterSubstitution;
            }

			UnregisterDelegates();
        }
  
        /// <summary>
        /// Resets the fielders at indices 0 to 8 of the collection.
        /// </summary>
        public void Init() {
            for (int positionIndex = 0; positionIndex < 9; ++positionIndex) {
                _fielders[positionIndex].Reset();
            }
        }
        /// <summary>
        /// Returns early if the delegates are already registered, so repeated calls never add a
        /// handler twice.
        /// </summary>
        void RegisterDelegates() {
            if (_isRegistered) {
                return;
            }
            _isRegistered = true;
            ManagerSingleton<BallGameModel>.Instance.OnBallDead += OnBallDead;
            ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
            ManagerSingleton<BallGameModel>.Instance.OnRunDownStarted += OnRunDownStarted;
		}

        /// <summary>
        /// Returns early if the delegates are not registered. Each singleton is checked separately,
        /// because either one may already be destroyed.
        /// </summary>
        void UnregisterDelegates() {
            if (!_isRegistered) {
                return;
            }
            _isRegistered = false;
            if (ManagerSingleton<CameraManager>.IsValid()) {
                ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
            }

            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnRunDownStarted -= OnRunDownStarted;
                ManagerSingleton<BallGameModel>.Instance.OnBallDead -= OnBallDead;
            }
        }

        /// <summary>
        /// Runs one tick of the task. It returns null once the task reports Succeeded, so the
        /// caller can drop it. Any other status keeps the task, and a null task is returned as null
        /// without running anything.
        /// </summary>
        GameFramework.Task UpdateTask( GameFramework.Task task, float deltaTime ) {
             if( task != null ) {
                GameFramework.Task.Status result = task.Execute( deltaTime );
                if( result == GameFramework.Task.Status.Succeeded ) {
                    task = null;
                }
            }
            return task;
        }

    #region Focused Fielder


        /// <summary>
        /// Acts only while the ball is in flight and uncaught, meaning Trajectory is set and
        /// CatchData is null. The first choice is CatchSolver's best catcher by time among the
        /// other fielders. Otherwise the fallback picks the nearest eligible fielder to the current
        /// focus's best catch position. The outgoing fielder is then restored from its snapshot.
        /// </summary>
        public void SwitchFocusedFielder()
        {
            if (this.Baseball.Trajectory != null && this.Baseball.CatchData == null)
            {
                List<Fielder> otherFielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection.GetOtherFielders(FocusedFielder);
                Fielder newFocusedFielder = CatchSolver.FindBestCatcherFromTime(otherFielders);
                if (newFocusedFielder == null)
                {
                    // The fallback needs a current FocusedFielder, because distances are measured
                    // from its best catch position. Distances are squared XZ values, so they only
                    // rank candidates.
                    Vector2 catchPosition = this.FocusedFielder.GetBestCatchPosition().ToVector2XZ();
                    float minDistance = float.PositiveInfinity;
                    for (int idx = 0; idx < otherFielders.Count; ++idx)
                    {
                        // Only fielders supporting, chasing the ball or moving to a base can take
                        // over, and fielders that already have catches are skipped below.
                        if (otherFielders[idx].FielderBT.GetRole() == eRole.Support ||
                            otherFielders[idx].FielderBT.GetRole() == eRole.ChaseBall ||
                            otherFielders[idx].FielderBT.GetRole() == eRole.MoveToBase)
                        {
                            if (!otherFielders[idx].HasCatches)
                            {
                                float fielderDistance = otherFielders[idx].GetXZPosition().SqrDistanceTo(catchPosition);
                                if (fielderDistance < minDistance)
                                {
                                    newFocusedFielder = otherFielders[idx];
                                    minDistance = fielderDistance;
                                }
                            }
                        }
                    }
                }
                if (newFocusedFielder != null)
                {
                    // Movement values are handed over before focus changes. The old fielder's go
                    // back to its behavior tree and the new fielder's go to the movement manager.
                    this.FocusedFielder.SendMovementValuesToBehaviorTree();
                    newFocusedFielder.SendMovementValuesToMovementManager();
                    Fielder prevFocus = this.FocusedFielder;
                    this.FocusedFielder = newFocusedFielder;

                    // This brings back what the previous fielder was doing before the user took
                    // control. A zero MovePos means no target was recorded, so only its role is
                    // restored.
                    FielderSnapshotData snapshot = this.snapshots[(int)prevFocus.DefensivePosition];
                    if (snapshot.MovePos != Vector3.zero)
                    {
                        prevFocus.FielderBT.SetMovementToPosition(snapshot.MovePos);
                        prevFocus.FielderBT.SetTargetMovingSpeed(prevFocus.MaxMovingSpeed);
                    }
                    prevFocus.FielderBT.SetRole(snapshot.Role);
                    // Restoring the ChaseBall role alone does not restart the chase. The catch
                    // request is issued again and its result is stored in IsChasingBall.
                    if (prevFocus.FielderBT.GetRole() == eRole.ChaseBall)
                    {
                        prevFocus.IsChasingBall = prevFocus.FielderRole.CatchBall();
                    }

                    // The new fielder is published as the model's best catcher and play location,
                    // even if the focus setter above did not apply the change.
                    ManagerSingleton<BallGameModel>.Instance.BestCatcher = newFocusedFielder;
                    ManagerSingleton<BallGameModel>.Instance.BestCatcherPosition = newFocusedFielder.DefensivePosition;
                    ManagerSingleton<BallGameModel>.Instance.PlayLocation = newFocusedFielder.DefensivePosition;
                }
            }
        }


        /// <summary>
        /// For every fielder, records the current action's XZ target, or zero if there is no
        /// action, together with the current behavior-tree role. SwitchFocusedFielder relies on
        /// these records.
        /// </summary>
        public void UpdateFielderSnapShots()
        {
            Vector3 movePos;
            eRole role = eRole.None;
            for (int i = 0; i < _fielders.Count; i++)
            {
                movePos = Vector3.zero;
                if (_fielders[i].FielderRole.CurrentAction != null)
                {
                    movePos = _fielders[i].FielderRole.CurrentAction.ActionTarget.ToVector3XZ();
                }
                role = _fielders[i].FielderBT.GetRole();
                this.snapshots[(int)_fielders[i].DefensivePosition] = new FielderSnapshotData(movePos, role);
            }
        }

        bool BallHitAndNotCaught {
            get {
                return Baseball.IsHit && Baseball.CatchCount == 0;
            }
        }

        /// <summary>
        /// If the outgoing focus was covering a rundown, it is sent back to its cover duty. A
        /// user-controlled fielder first has its movement speed reset and is set idle, which stops
        /// it where the player left it. AI-controlled fielders skip that step.
        /// </summary>
        public void SetFocussedFielder( Fielder newFocusFielder ) {
            Fielder FielderReturningToCoverage = null;

            //Restore coverage duties to prior fielder by finding the covering fielder based on countdown then
            //set his state to find the base and return back to actual duty and reply its bt.
            if ( FocusedFielder != null && FocusedFielder.IsCoveringRunDown)
            { 
                if (!FocusedFielder.IsAIControlled())
                { 
                    FocusedFielder.FielderBT.ResetMovement(); //Reset default movement speed
                    FocusedFielder.SetIdle();
                }
                FielderReturningToCoverage = FocusedFielder;
                FielderReturningToCoverage.FielderRole.ReturnToRunDownCover();
            }
            FocusedFielder = newFocusFielder;
        }

        /// <summary>
        /// Candidates are all fielders except the thrower whose XZ distance to the target base is
        /// within LeadingThrowDistanceFromBaseMaxRadius. The comparison is squared, so a radius of
        /// 5 is compared as 25. Returns null if no candidate is in range.
        /// </summary>
        public static Fielder GetClosestFielderToABaseForThrow(Fielder throwingFielder, eBaseType baseThrownTo)
        {
            BallGameModel instance = ManagerSingleton<BallGameModel>.Instance;
            float runnerDistanceSqr = instance.FielderConstants.LeadingThrowDistanceFromBaseMaxRadius * instance.FielderConstants.LeadingThrowDistanceFromBaseMaxRadius;
            List<Fielder> candidates = new List<Fielder>();
            foreach (Fielder fielderCandidateForLeadingThrow in ManagerSingleton<BallGameModel>.Instance.FielderCollection) {
                // The thrower is excluded by defensive position, not by reference.
                if (fielderCandidateForLeadingThrow.DefensivePosition != throwingFielder.DefensivePosition) {

                    Vector2 diffPosition = fielderCandidateForLeadingThrow.GetXZPosition() - instance.Bases[(int)baseThrownTo].GetXZPosition();
                    if (diffPosition.sqrMagnitude <= runnerDistanceSqr) {
                        candidates.Add(fielderCandidateForLeadingThrow);
                    }
                }
            }

            Fielder closestFielder = GetClosestFielderToBase(candidates, baseThrownTo);
            return closestFielder;
        }

        /// <summary>
        /// Only a live ball in the hand of the touching fielder, with the half-inning still going,
        /// triggers force-out processing for the base being touched.
        /// </summary>
        public void OnFielderTouchedCoveredBase(Fielder fielder) {
            if( fielder.HasBall && !ManagerSingleton<BallGameModel>.Instance.IsBallDead && !ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver() ) {
                ProcessForcedOut( fielder.CurrentTouchingBase );
            }
        }



        /// <summary>
        /// Counts as holding if the fielder is not throwing (fake throws still count) and either
        /// has the ball or is catching with catch data that is not marked as a miss.
        /// </summary>
        bool IsFielderHoldingTheBallOrCatching(Fielder fielder)
        {
            var catchData = fielder.FielderBT.GetCatchData();
            return fielder != null && (!fielder.IsThrowing || fielder.ThrowType == eThrowType.FakeThrow)
                   && (fielder.HasBall || ((fielder.IsCatching && catchData != null)
                            && !catchData.MissCatch));
        }


        /// <summary>
        /// Takes the nearest fielder to each end of the rundown. The answer is true as soon as
        /// either of them holds the ball or is catching it, and the start base is checked first.
        /// </summary>
        public bool AreFieldersReadyForRunDown(eBaseType startBase, eBaseType nextBase) {
            List<Fielder> fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection.ToList();
            Fielder firstBaseFielder = GetClosestFielderToBase(fielders, startBase);
            if (IsFielderHoldingTheBallOrCatching(firstBaseFielder)) {
                return true;
            }
            Fielder secondBaseFielder = GetClosestFielderToBase(fielders, nextBase);
            if (IsFielderHoldingTheBallOrCatching(secondBaseFielder)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The cutoff counts as covered if any fielder is flagged as cutoff. A base counts as
        /// covered if it has a DefendingFielder. Every other location returns false.
        /// </summary>
        public bool IsLocationCovered(eThrowLocation locationType)
        {
            if (locationType == eThrowLocation.ke_Cutoff)
            {
                Fielder fielder = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Find((Fielder f) => { return f.IsCutoff == true; });
                return fielder != null;
            }
            else if (locationType.IsBase())
            {
                eBaseType baseLocation = locationType.GetBase();
                Fielder fielder = Bases[(int)baseLocation].DefendingFielder;
                return fielder != null;
            }
            return false;
        }

        Fielder GetFielder( eDefensePosition position ) {
            return _fielders[(int)position];
        }



        /// <summary>
        /// In fielding mode the catcher becomes the focus, subject to the switching rule in the
        /// setter. Out and rundown detection run only when ThrowIsPossible holds, and outs are
        /// evaluated before any rundown is started.
        /// </summary>
        public void OnBallCaught( Fielder fielder ) {
            if( ManagerSingleton<BallGameModel>.Instance.FieldingMode ) {
                FocusedFielder = fielder;
            }

            if( ThrowIsPossible() ) {
                DetectOutsOnBallCaught();
                DetectRundownOnBallCaught();
            }
        }

        /// <summary>
        /// A fielder who catches the ball on the base a runner is running to, while that runner
        /// is off his bases, unforced and at least DistancePercentToTriggerRundown of the way from
        /// the base he left, has him caught between the two: his rundown starts (the holder chases
        /// him, the others cover both bases).
        /// </summary>
        void DetectRundownOnBallCaught() {
            // The catcher is the ball's owner. A catch made off any base cannot trap a runner, so
            // it returns early.
            BallGameModel ballGame = ManagerSingleton<BallGameModel>.Instance;
            Fielder catcher = Baseball.Owner;
            if( !ballGame.FieldingMode || ballGame.IsBallDead || catcher == null || catcher.CurrentTouchingBase == eBaseType.ke_None ) {
                return;
            }
            // Only one rundown at a time: any runner already in one blocks a new one.
            foreach( Runner runner in ballGame.RunnerCollection.ActiveRunners ) {
                if( runner.IsInRunDown ) {
                    return;
                }
            }
            foreach( Runner runner in ballGame.RunnerCollection.ActiveRunners ) {
                // Skips runners who are on a base, forced out, still batting or already out, and
                // runners not heading to the base the catcher is on.
                if( runner.IsTouchingCurrentBase || runner.IsForcedOut || runner.IsBatting || runner.OutReason != eOutType.None
                    || runner.NextBase.BaseType != catcher.CurrentTouchingBase ) {
                    continue;
                }
                // Example: with a base path of 27 units and DistancePercentToTriggerRundown at
                // 0.5, a runner 13.5 or more units from the base he left is trapped.
                float basePath = runner.NextBase.GetXZPosition().DistanceTo( runner.CurrentBase.GetXZPosition() );
                if( runner.GetXZPosition().DistanceTo( runner.CurrentBase.GetXZPosition() ) >= basePath * ballGame.RunDownContext.DistancePercentToTriggerRundown ) {
                    // Cover info is stored on the runner before the event fires, so handlers can
                    // read both ends of the rundown. This class's OnRunDownStarted handles the
                    // event when it is registered. The method returns after the first trapped
                    // runner.
                    runner.runDownCoverInfo = new Runner.RunDownCoverInfo( runner.CurrentBase.BaseType, runner.NextBase.BaseType );
                    ballGame.DispatchRunDownStarted( runner.CurrentBase.BaseType, runner.NextBase.BaseType, runner );
                    return;
                }
            }
        }

        /// <summary>
        /// A throw is possible when the ball's owner holds it and is not set up for a pickoff-type
        /// throw toward a location. In addition, the ball must have been hit, a pickoff play must
        /// be under way, or a steal must be on with the pitch caught.
        /// </summary>
        public bool ThrowIsPossible() {

            BallGameModel ballGameModel = ManagerSingleton<BallGameModel>.Instance;

            Fielder fielder = ballGameModel.Baseball.Owner;

            bool isFakeThrow = fielder != null && ( fielder.ThrowLocation != eThrowLocation.ke_None && fielder.ThrowType == eThrowType.PickOff );
          
            return !isFakeThrow && fielder.HasBall && ( ballGameModel.WasBallHit || ballGameModel.DuringPickOffPlay || ( ballGameModel.StealAttemptOngoing && ballGameModel.WasPitchCaught ) );
        }

        /// <summary>
        /// Records a fly-out against the last active runner when a fly-out is possible and no
        /// infield fly was called. The force check on the catcher's base comes afterward, and the
        /// half-inning test in between lets that fly-out end the inning before a second out is
        /// processed.
        /// </summary>
        void DetectOutsOnBallCaught() {

            if( ManagerSingleton<BallGameModel>.Instance.FieldingMode && !ManagerSingleton<BallGameModel>.Instance.IsBallDead ) {
                
                Fielder catcher = Baseball.Owner;
                eBaseType nextBase = catcher.CurrentTouchingBase;
                BallGameModel ballGame = ManagerSingleton<BallGameModel>.Instance;
                if( ballGame.IsFlyOutPossible && !ballGame.InfieldFlyCalled) {
                    ballGame.RecordOut(ballGame.RunnerCollection.ActiveRunners.Last(), eOutType.FlyOut );
                }
                if( !ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver() && nextBase != eBaseType.ke_None  ) {
                    ProcessForcedOut( nextBase );
                }
            }
        }

        /// <summary>
        /// Walks the active runners in order. The first runner forced to this base gets a force-out
        /// attempt, unless he was awarded this same base, and the loop then stops. Runners reached
        /// before that point who stand safely on this base and are not veering are declared safe.
        /// </summary>
        static void ProcessForcedOut( eBaseType baseType ) {

            foreach( Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners ) {
                if( runner.ForcedBaseType == baseType ) {
                    if( runner.AwardedBaseType == eBaseType.ke_None ||  runner.ForcedBaseType != runner.AwardedBaseType ) {
                        runner.OnOutAttempt( baseType, eOutType.ForceOut );
                        break;
                    }
                }
                else if( runner.CurrentBase.BaseType == baseType && runner.IsSafeAtCurrentBase && !runner.IsVeering) {
                    ManagerSingleton<BallGameModel>.Instance.SafeRunner( runner, baseType );
                }
            }

            // At home plate, a run that scored on a close play is confirmed with a safe call that
            // has no runner, and the flag is cleared so it cannot be confirmed twice.
            if( baseType == eBaseType.ke_HomePlate && ManagerSingleton<BallGameModel>.Instance.ClosePlayRunHasScored ) {
                ManagerSingleton<BallGameModel>.Instance.SafeRunner(null, baseType);
                ManagerSingleton<BallGameModel>.Instance.ClosePlayRunHasScored = false;
            }
        }

        /// <summary>
        /// True if any active runner started on a base other than home plate.
        /// </summary>
        public static bool AnyBaseOccupied() {
            bool baseOccupied = false;
            foreach( Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners ) {
                Base baseToCheck = runner.StartBase;
                if( baseToCheck != null && baseToCheck.Type != eThrowLocation.ke_HomePlate ) {
                    baseOccupied = true;
                    break;
                }
            }
            return baseOccupied;
        }
        static int GetIndex( eThrowLocation location ) {
            return kActionStartIndex_CoveringLocation + (int)location;
        }

        /// <summary>
        /// Relies on enum order: valid locations run from ke_FirstBase up to and including
        /// ke_Cutoff.
        /// </summary>
        static bool IsLocationValid( eThrowLocation location ) {
            return ( location >= eThrowLocation.ke_FirstBase ) && !( location > eThrowLocation.ke_Cutoff );
        }

        /// <summary>
        /// Second base is covered by the second baseman against a right-handed batter and by the
        /// shortstop against a left-handed one. Other bases go to their own position, and home
        /// plate goes to the catcher. Any other base type asks the collection for ke_None.
        /// </summary>
        Fielder GetCoverFielderOnSteal(eBaseType baseType) {
        
            bool isBattingRightHanded = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded;

           eDefensePosition defensePosition;

            switch (baseType) {
                case eBaseType.ke_FirstBase: {
                        defensePosition = eDefensePosition.ke_FirstBase;
                        break;
                    }
                case eBaseType.ke_SecondBase: {
                        defensePosition = isBattingRightHanded ? eDefensePosition.ke_SecondBase : eDefensePosition.ke_Shortstop;
                        break;
                    }
                case eBaseType.ke_ThirdBase: {
                        defensePosition = eDefensePosition.ke_ThirdBase;
                        break;
                    }
                case eBaseType.ke_HomePlate: {
                        defensePosition = eDefensePosition.ke_Catcher;
                        break;
                    }

                default: {
                        defensePosition = eDefensePosition.ke_None;
                        break;
                    }
            }

            return _fielders.Get(defensePosition);
        }

        /// <summary>
        /// A pitchout always goes to the catcher. Any other location goes to the fielder who covers
        /// its base on a steal.
        /// </summary>
        Fielder GetCoverFielderOnPickOff( eThrowLocation locationType ) {

            Fielder coverFielder;

            if( locationType == eThrowLocation.ke_PitchOut ) {
                coverFielder = _fielders.Get( eDefensePosition.ke_Catcher );
            } else {
                coverFielder = GetCoverFielderOnSteal( locationType.GetBase() );
            }
            return coverFielder;
        }


        void OnIntroStarted() {

		    ScriptedEventToField();
	    }

        /// <summary>
        /// Moves every fielder instantly to its team side's dugout position, with no walk.
        /// </summary>
        void TeleportFieldersToBench() {
            foreach (Fielder fielder in _fielders) {
                fielder.transform.position = ManagerSingleton<BallGameModel>.Instance.Dugouts[fielder.TeamSide];
			}
		}

	    /// <summary>
	    /// Focus is cleared before the walk so no fielder keeps user control during it. Each
	    /// fielder walks to its default spot after its own random delay.
	    /// </summary>
	    void ScriptedEventToField() {
            ClearFocusedFielder();

		    // move all fielders from bench to default field position
            foreach( Fielder fielder in _fielders ) {
                fielder.Goto( new ScriptedEvent( fielder, _defaultFielderPositions[(int)fielder.DefensivePosition].position.ToVector2XZ(), ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat() * kScriptedEventToFieldDelay ) );
            }
        }

	    /// <summary>
	    /// Focus is cleared before switching is disabled, because the setter ignores changes once
	    /// switching is off. This order leaves no fielder focused and keeps any fielder from
	    /// regaining focus during the walk.
	    /// </summary>
	    void EventToBench() {
            ClearFocusedFielder();
            AllowFielderSwitching = false;
		    foreach( Fielder fielder in _fielders ) {
                    fielder.Goto(new ScriptedEvent(fielder, ManagerSingleton<BallGameModel>.Instance.Dugouts[fielder.TeamSide].ToVector2XZ(), ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextFloat() * kScriptedEventToBenchDelay ));
                
                //Restore pitcher to fielding mode.
                if( fielder.IsPitcher() ) {
                    fielder.PitcherBT.ResetPitcher();
                    fielder.EnableBT( eBTType.Fielder, true );                    
                    if( !fielder.IsAnimPlaying( DefAnimHelper.RunningStateTagHash ) ) {
                        fielder.PlayAnim( DefAnimHelper.AnimType.LocomotionState );
                    }
                }
                fielder.FielderController.ForceUnfocusFielder();
            }
        }

        /// <summary>
        /// Uses the defensive-shift placement if one applies, otherwise the default positions. The
        /// pitcher is then raised as for a non-fielding camera.
        /// </summary>
        void OnBatterSubstitution() {
            if( !TeleportFieldersForDefensiveShift() ) {
                TeleportFieldersToDefaultPosition();
            }
            ModifyPitcherElevationDependingOnViewMode(false);
        }

        void OnPlayReset(bool newHalfInning, bool newBatter) {

            // On a new half-inning, SetTeam resets all fielders and sends them to the bench. The
            // field placement further down then moves them again.
            if (newHalfInning) { //Reset fielders
                BallGameModel instance = ManagerSingleton<BallGameModel>.Instance;
                SetTeam(ManagerSingleton<BallGameModel>.Instance.GetDefenseLineup(),
                    instance.DefenseUniform);
            }

            // Switching is re-enabled before focus is cleared, because EventToBench may have left
            // it off, and the setter ignores a clear while switching is off.
            AllowFielderSwitching = true;
            ClearFocusedFielder();
            _catchErrorCount = 0;
            if (!TeleportFieldersForDefensiveShift())
            {
                TeleportFieldersToDefaultPosition();
            }
            ModifyPitcherElevationDependingOnViewMode(false);

            // Observer status is re-read on each reset of an online game. Because both calls are
            // idempotent, the gameplay delegates follow the current status.
            if (MultiplayerManager.IsOnlineGame)
            {
                if (this.IsNetworkObserver)
                {
                    UnregisterDelegates();
                }
                else
                {
                    RegisterDelegates();
                }
            }
        }

        /// <summary>
        /// A restored game gets the same treatment as a reset with no new half-inning and no new
        /// batter.
        /// </summary>
        void OnRestoreInProgressGame() {
            OnPlayReset (false, false);
        }

        /// <summary>
        /// Places the fielder and turns it on the XZ plane to face Bases[3].
        /// </summary>
        void TeleportAndRotateFielderTowardHomePlate(Fielder fielder, Vector3 position) {
			fielder.SetPosition( position );
			fielder.FaceDirection_XZ( Bases [3].GetPosition() - fielder.GetPosition() );
		}

	    /// <summary>
	    /// Observers of an online game skip placement. Corner infielders move to their runner-on
	    /// spots when a runner is on their base. With a runner on second, the second baseman moves
	    /// against a right-handed batter and the shortstop against a left-handed one, the same
	    /// split GetCoverFielderOnSteal uses.
	    /// </summary>
	    void TeleportFieldersToDefaultPosition() {
		    if (MultiplayerManager.IsOnlineGame && this.IsNetworkObserver)
		    {
			    return;
            }

            bool isBattingRightHanded = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded;
            ListExtension.Filter<Runner> ActiveRunners =  ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners;

            bool activeRunner1B = ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_FirstBase));
            bool activeRunner2B = ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_SecondBase));
            bool activeRunner3B = ActiveRunners.Exists(r => r.IsAtLocation(eBaseType.ke_ThirdBase));

            foreach (Fielder fielder in _fielders) {
                eDefensePosition defensePosition = fielder.DefensivePosition;
                Vector3 defenseLocation = _defaultFielderPositions[(int)defensePosition].position;
                //Modify the first baseman and second baseman to move off base if there is a runner on that base.
                switch (defensePosition) {
                    case eDefensePosition.ke_FirstBase:
                        if (activeRunner1B) {
                            defenseLocation = ManagerSingleton<BallGameModel>.Instance.GetDefenseTransformWithRunnerOn(defensePosition).position;
                        }
                        break;
					case eDefensePosition.ke_SecondBase:
                        if (activeRunner2B && isBattingRightHanded) {
                            defenseLocation = ManagerSingleton<BallGameModel>.Instance.GetDefenseTransformWithRunnerOn(defensePosition).position;
                        }
						break;
					case eDefensePosition.ke_Shortstop:
                        if (activeRunner2B && !isBattingRightHanded) {
                            defenseLocation = ManagerSingleton<BallGameModel>.Instance.GetDefenseTransformWithRunnerOn(defensePosition).position;
                        }
						break;
					case eDefensePosition.ke_ThirdBase:
                        if (activeRunner3B) {
                            defenseLocation = ManagerSingleton<BallGameModel>.Instance.GetDefenseTransformWithRunnerOn(defensePosition).position;
                        }
						break;
                }

				TeleportAndRotateFielderTowardHomePlate(fielder, defenseLocation);

                //If the pitcher is not on the rubber.
				if (defensePosition == eDefensePosition.ke_Pitcher && ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Started) {
                    fielder.SetPosition_XZ(fielder.PitcherController.PitcherPosition.ToVector3XZ());
				}
            }
        }

        /// <summary>
        /// Returns false when no shift applies, which lets callers fall back to the default
        /// positions. Example: runners on first and third give 1 + 4 = 5, so shift entry 5 is used.
        /// </summary>
        bool TeleportFieldersForDefensiveShift() {
            // Look at the current runners for what bases they have just touched (haven't passed) yet. Touched bases set a flag in the range 0-7 which maps directly to the runner behaviour in the editor.
            int runnerValue = 0;
            foreach (Runner runner in ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners) {
                Base baseTouched = runner.CurrentBase;
                // A walking runner is counted at the base he is walking to, not the one he left. A
                // runner whose base is home adds nothing.
                if (runner.IsWalking) {
                    baseTouched = runner.TargetBase;
                }
                if (baseTouched != null) {
                    switch (baseTouched.BaseType) {
                        case eBaseType.ke_FirstBase:
                            runnerValue += 1;
                            break;
                        case eBaseType.ke_SecondBase:
                            runnerValue += 2;
                            break;
                        case eBaseType.ke_ThirdBase:
                            runnerValue += 4;
                            break;
                        default:
                            break;
                    }
                }
            }

            // Pick a distribution of shifting based on the runner flag.
            DefensiveShiftingContext defensiveShifting = ManagerSingleton<BallGameModel>.Instance.DefensiveShifting;

            // Null if no shifting should occur.
            if (defensiveShifting == null) {
                return false;
            }
            bool isBattingRightHanded = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded;

            List<PlaybookShift> currentShifts = null;
            if (isBattingRightHanded) {
                currentShifts = defensiveShifting.RightBatterDefensiveShifts;
            }
            else {
                currentShifts = defensiveShifting.LeftBatterDefensiveShifts;
            }

            if (currentShifts != null && currentShifts.Count > 0) {
                // Find the Vector3 for each of the fielders from the defensive shifting editor (PlayBook) and move them.
                foreach (Fielder fielder in _fielders) {
                    eDefensePosition fielderDefensivePosition = fielder.DefensivePosition;
                    // The same shift entry is used for every fielder. Each fielder looks up its
                    // own spot in it by converting its defensive position to the playbook's key.
                    PlaybookShift specificFielderPlay = currentShifts[runnerValue];
                    Vector3 shiftedPosition = specificFielderPlay.Get(DefensivePlaybookContext.FromDefensePositon(fielderDefensivePosition));

                    TeleportAndRotateFielderTowardHomePlate(fielder, shiftedPosition);

                    //If the pitcher is not on the rubber.
                    if (fielderDefensivePosition == eDefensePosition.ke_Pitcher && ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Started) {
                        fielder.SetPosition_XZ(fielder.PitcherController.PitcherPosition.ToVector3XZ());
                    }
                }
                return true;
            }
            return false;
        }


        void ActivateBallCatcherInternal( Fielder catcher ) {
            catcher.FielderController.RequestCatchAtTime( this.Baseball.Trajectory );
        }

        /// <summary>
        /// Only catches flagged as errors are counted. Stunned or ball-touched outcomes leave the
        /// count unchanged.
        /// </summary>
        public void OnCatchFailed(Fielder failedCatcher, bool isError, bool isStunned , bool ballTouched) {
            if( isError ) {
                _catchErrorCount++;
            }
        }

        void PrintCatchInfo(Fielder fielder) {
        }

        /// <summary>
        /// On a hit-by-pitch, the catcher cancels the pitch catch. On a foul, fielders at indices 0
        /// to 8 are idled, except that the focused fielder is idled only if its controller is in AI
        /// mode, so a player-controlled fielder keeps moving. Other dead-ball types are ignored.
        /// </summary>
        void OnBallDead(eDeadBallType deadBallType) {
            switch( deadBallType ) {
                case eDeadBallType.HitByPitch: {
                    OnHitByPitch();
                }
                break;
                case eDeadBallType.Foul: {
                for (int i = 0; i < 9; ++i) {
                        Fielder fielder = _fielders[i];
                        if (fielder == _focusedFielder) {
                            if (_focusedFielder.FielderController.AiMode)
                            {
                                fielder.ForceIdle();
                            }
                        }
                        else {
                            fielder.ForceIdle();
					    }
				    }
			    }
                break;
            }
        }

        void OnHitByPitch() {
            _fielders.Get(eDefensePosition.ke_Catcher).CancelPitchCatch();
        }
        

	    public void SendFielderToFence( Fielder fielder ) {

            Vector2 fielderPosition_XZ = fielder.GetPosition().ToVector2XZ();
            // The goal is the XZ point of the ball's trajectory at OutsideTime.
            Vector2 goalPosition_XZ = this.Baseball.Trajectory.GetPosition(this.Baseball.Trajectory.OutsideTime).ToVector2XZ();

            Vector2 distance_XZ = goalPosition_XZ - fielderPosition_XZ;

            // Only a goal at least 2 units away is pulled back. Example: a fielder 10 units from
            // the goal gets a goal 8 units away, along the same line.
            if( distance_XZ.sqrMagnitude >= kDistanceAwayFromFence * kDistanceAwayFromFence ) {

                    goalPosition_XZ -= distance_XZ.normalized * kDistanceAwayFromFence;

            }
    }

       /// <summary>
       /// Fielders at indices 0 to 8 are reset, then every fielder in the collection is teleported
       /// to its dugout.
       /// </summary>
       public void SetTeam( LineupCard lineup, UniformInfo uniform) {
            for (int i = 0; i < 9; ++i)
            {
                Fielder fielder = _fielders[i];
                // Reset is needed, otherwise fielders may be left disabled and unable to field.
                fielder.Reset();
            }
            TeleportFieldersToBench();
        }

        /// <summary>
        /// The fielding camera puts the pitcher at the default height. Every other mode raises the
        /// pitcher.
        /// </summary>
        void OnCameraModeChanged( CameraMode mode ) {
            ModifyPitcherElevationDependingOnViewMode( mode == CameraMode.Fielding );
        }

        void ModifyPitcherElevationDependingOnViewMode( bool fieldingMode ) {

            // Observers of an online game and the breaks between innings or half-innings leave the
            // pitcher's height unchanged.
            if (MultiplayerManager.IsOnlineGame && this.IsNetworkObserver)
            {
                return;
            }

            if (ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.BetweenHalfInning || ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.BetweenInning)
            {
                return;
            }

            Fielder pitcher = GetFielder( eDefensePosition.ke_Pitcher );
            Vector3 position = pitcher.GetPosition();

            // Example: with a default pitcher Y of 0, fielding mode gives Y = 0 and any other mode
            // gives Y = 0.26. X and Z keep their current values.
            if( fieldingMode ) {
                position.y = _defaultFielderPositions[(int)eDefensePosition.ke_Pitcher].position.y;
            } else {
                position.y = _defaultFielderPositions[(int)eDefensePosition.ke_Pitcher].position.y + kPitcherFloatingHeightMeter;
            }
           
            pitcher.SetPosition( position );
        }

        /// <summary>
        /// Returns the XZ of the default transform for the given position, ignoring any runner-on
        /// or shift adjustment.
        /// </summary>
        public Vector2 GetFielderDefaultPosition( eDefensePosition defensePosition ) {

            return _defaultFielderPositions[(int)defensePosition].position.ToVector2XZ();
        }

        /// <summary>
        /// Sets an absolute Y equal to the floating height, rather than adding it to the default Y
        /// as ModifyPitcherElevationDependingOnViewMode does. X and Z are kept.
        /// </summary>
        public void SetPitcherOnMound() {
            
            Fielder pitcher = GetFielder( eDefensePosition.ke_Pitcher );
            Vector3 position = pitcher.GetPosition();
            pitcher.SetPosition( position.WithY(kPitcherFloatingHeightMeter) );
        }

        /// <summary>
        /// The pitcher's pitcher controller is reset separately, in addition to the fielder
        /// controller reset that all fielders get.
        /// </summary>
        public void ResetControlScheme() {
            
            _fielders.ForEach( x => { x.FielderController.ResetControlScheme(); } );
            GetFielder( eDefensePosition.ke_Pitcher ).PitcherController.ResetControlScheme();
        }

        /// <summary>
        /// Walks base types from ke_FirstBase while the int value stays below 4, and tests each
        /// base's throw location.
        /// </summary>
        public bool IsTouchingABase( Fielder fielder ) {

            for (eBaseType baseType = eBaseType.ke_FirstBase; (int)baseType < 4; ++baseType)
            {
                if ( fielder.IsTouchingLocation(baseType.GetThrowLocation()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The Exists check and the loop both look at CurrentTouchingBase. The first fielder in
        /// collection order wins, and null means nobody is touching the base.
        /// </summary>
        public Fielder GetFielderTouchingTheBase(eBaseType touchingBase) {
            if (IsBaseCovered(touchingBase)) {
                FielderCollection fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection;
                for (int i = 0; i < fielders.Count; ++i) {
                    if (fielders[i].CurrentTouchingBase == touchingBase) {
                        return fielders[i];
                    }
                }
            }
            return null;
        }

        public List<Fielder> GetFieldersTouchingABase() {
            List<Fielder> fieldersTouchingTheBase = new List<Fielder>();
            FielderCollection fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection;
            for (int i = 0; i < fielders.Count; ++i) {
                if (IsTouchingABase(fielders[i])) {
                    fieldersTouchingTheBase.Add(fielders[i]);
                }
            }
            return fieldersTouchingTheBase;
        }

        /// <summary>
        /// A fielder is eligible if it is not touching a different base, is assigned to this base
        /// or to none, and is not the excluded fielder (compared by defensive position). It must
        /// also not be covering a rundown. The pitcher and catcher qualify only once the ball was
        /// hit, the pitch was caught or a pickoff play is under way.
        /// </summary>
        public List<Fielder> GetAvailableFieldersForCover(eBaseType baseToCover, Fielder excludedFielder = null) {
            FielderCollection fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection;
            List<Fielder> fieldersToCheck = fielders.FindAll(
                 (Fielder f) => { return (f.CurrentTouchingBase == eBaseType.ke_None || f.CurrentTouchingBase == baseToCover)
                     && (f.AssignedBase == baseToCover || f.AssignedBase == eBaseType.ke_None) && (excludedFielder == null || f.DefensivePosition != excludedFielder.DefensivePosition)
                     && ((!f.IsCatcher() && !f.IsPitcher()) || (ManagerSingleton<BallGameModel>.Instance.WasBallHit || ManagerSingleton<BallGameModel>.Instance.WasPitchCaught || ManagerSingleton<BallGameModel>.Instance.DuringPickOffPlay))
                     && (!f.IsCoveringRunDown); });

            return fieldersToCheck;
        }

        /// <summary>
        /// Aggregate starts from the first element, and on ties keeps the earlier fielder. Distance
        /// is measured in full 3D. Returns null for an empty list.
        /// </summary>
        public Fielder GetClosestFielder(List<Fielder> fieldersList, Vector3 position) {

            if (fieldersList.Count > 0) {
                Fielder minFielder = fieldersList.Aggregate((curmin, x) => (curmin == null || x.GetPosition().DistanceTo(position) < curmin.GetPosition().DistanceTo(position) ? x : curmin));
                return minFielder;
            }
            return null;
        }

        /// <summary>
        /// Returns a new filtered list that leaves out fielders who are catching or whose current
        /// action is a ball throw. The input list is unchanged.
        /// </summary>
        public static List<Fielder> RemoveCatchingAndThrowingFielderFromList(List<Fielder> fieldersList)
        {
            return fieldersList.FindAll(
                (Fielder f) =>
                {
                    return !f.IsCatching && (f.CurrentAction == null || !(f.CurrentAction.ActionType == eActionType.ThrowBall));
                });
        }


        /// <summary>
        /// Compares squared XZ distances to the base. On ties the earlier list entry wins, and an
        /// empty list gives null.
        /// </summary>
        public static Fielder GetClosestFielderToBase(List<Fielder> fieldersList, eBaseType targetBase)
        {
            if (fieldersList.Count > 0)
            {
                Vector2 basePos = ManagerSingleton<BallGameModel>.Instance.Bases[(int)targetBase].GetXZPosition();
                Fielder closestFielder = fieldersList.Aggregate((curmin, x) => (curmin == null || x.GetXZPosition().SqrDistanceTo(basePos) < curmin.GetXZPosition().SqrDistanceTo(basePos) ? x : curmin));
                return closestFielder;
            }
            return null;
        }

        public void CoverBase(eBaseType uncoveredBase)
        {
            CoverBase(GetAvailableFieldersForCover(uncoveredBase), uncoveredBase);
        }

        /// <summary>
        /// Assigns nothing if the base is already touched or assigned, or if nobody remains after
        /// filtering. Otherwise the closest fielder gets the Cover role and the assignment, and a
        /// defend-base event is dispatched. Returns the assigned fielder, or null.
        /// </summary>
        public Fielder CoverBase(List<Fielder> fieldersList, eBaseType uncoveredBase)
        {
            fieldersList = RemoveCatchingAndThrowingFielderFromList(fieldersList);

            if (fieldersList.Count > 0 && !IsBaseCoveredOrAssignedCoverage(uncoveredBase))
            {
                Fielder closestFielder = GetClosestFielderToBase(fieldersList, uncoveredBase);
                if (closestFielder != null)
                {
                    closestFielder.FielderBT.SetRole(eRole.Cover);
                    closestFielder.AssignedBase = uncoveredBase;
                    ManagerSingleton<BallGameModel>.Instance.DispatchRunDownDefendBase(closestFielder.DefensivePosition, uncoveredBase);
                    return closestFielder;
                }
            }
            return null;
        }

        /// <summary>
        /// Every other fielder assigned to this base loses the assignment and is forced idle.
        /// Fielders are compared by defensive position.
        /// </summary>
        public void StopCoveringForOtherFielders(Fielder newlyAssignedFielder, eBaseType coveredBase)
        {
            FielderCollection fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection;
            foreach (Fielder f in fielders)
            {
                if (f.DefensivePosition != newlyAssignedFielder.DefensivePosition && f.AssignedBase == coveredBase)
                {
                    f.AssignedBase = eBaseType.ke_None;
                    f.ForceIdle();
                }
            }
        }

        /// <summary>
        /// Unlike CoverBase, this ignores existing coverage and does not set the Cover role. The
        /// closest fielder takes the assignment, and any earlier assignee is released and idled.
        /// </summary>
        public Fielder ForceCoverBase(List<Fielder> fieldersList, eBaseType uncoveredBase)
        {
            fieldersList = RemoveCatchingAndThrowingFielderFromList(fieldersList);
            Fielder closestFielder = GetClosestFielderToBase(fieldersList, uncoveredBase);
            if (closestFielder != null)
            {
                closestFielder.AssignedBase = uncoveredBase;
                ManagerSingleton<BallGameModel>.Instance.DispatchRunDownDefendBase(closestFielder.DefensivePosition, uncoveredBase);
                StopCoveringForOtherFielders(closestFielder, uncoveredBase);
                return closestFielder;
            }
            return null;
        }

        /// <summary>
        /// Only fielders touching a base count as coverage here. A base with an assigned fielder
        /// who has not reached it yet is still force-covered, and that earlier assignee may be
        /// replaced.
        /// </summary>
        public void ForceCoverUncoveredBases()
        {
            if (ManagerSingleton<BallGameModel>.Instance.FieldingMode)
            {
                for (int i = 0; i < 4; ++i)
                {
                    eBaseType baseType = (eBaseType)i;
                    if (!IsBaseCovered(baseType))
                    {
                        ForceCoverBase(GetAvailableFieldersForCover(baseType), baseType);
                    }
                }
            }
        }
        // Keeps fielders from continuously re-running to a base they are already standing on.
        public static bool ShouldFielderMoveBackToBase(Fielder fielder, eBaseType baseType)
        {
            // The threshold is 0.09 squared, so a fielder more than 0.3 units from the base is
            // sent back.
            float distanceToBase = fielder.GetXZPosition().SqrDistanceTo(ManagerSingleton<BallGameModel>.Instance.Bases[(int)baseType].GetXZPosition());
            return distanceToBase > kMinimumCoveringFielderDistanceToBase_squared;
        }

        /// <summary>
        /// For each of the four bases, a base with nobody touching or assigned gets a normal
        /// CoverBase. If the covering fielder has drifted more than 0.3 units away, the defend-base
        /// event is dispatched again to send him back.
        /// </summary>
        public void CoverUncoveredBases()
        {
            if (ManagerSingleton<BallGameModel>.Instance.FieldingMode)
            {
                for (int i = 0; i < 4; ++i)
                {
                    eBaseType baseType = (eBaseType)i;
                    Fielder coveringFielder = GetFielderCoveringOrAssignedBase(baseType);

                    if (coveringFielder == null)
                    {
                        CoverBase(GetAvailableFieldersForCover(baseType), baseType);
                    }
                    else if (ShouldFielderMoveBackToBase(coveringFielder, baseType))
                    {
                        ManagerSingleton<BallGameModel>.Instance.DispatchRunDownDefendBase(coveringFielder.DefensivePosition, baseType);
                    }
                }
            }
        }

        /// <summary>
        /// Counts only fielders touching the base, not fielders merely assigned to it.
        /// </summary>
        public bool IsBaseCovered(eBaseType baseChecked) {

            FielderCollection fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection;
            bool coverFound = fielders.Exists( ( Fielder f ) => { return f.CurrentTouchingBase == baseChecked; } );
            return coverFound;
        }
   
		/// <summary>
		/// Returns the first fielder in collection order who is touching or assigned to the base,
		/// or null.
		/// </summary>
		public Fielder GetFielderCoveringOrAssignedBase(eBaseType baseChecked)
		{
		    FielderCollection fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection;
			return fielders.ToList().FirstOrDefault(f => f.CurrentTouchingBase == baseChecked || f.AssignedBase == baseChecked);
		}

        public bool IsBaseCoveredOrAssignedCoverage(eBaseType baseChecked) {

            FielderCollection fielders = ManagerSingleton<BallGameModel>.Instance.FielderCollection;
            return fielders.Exists( ( Fielder f ) => { return f.CurrentTouchingBase == baseChecked || f.AssignedBase == baseChecked; } );
        }


        /// <summary>
        /// Both points lie on the base path extended beyond firstBase, on the side away from
        /// nextBase, and both are flattened to Y = 0. Example: with firstBase at the origin,
        /// nextBase at (0,0,10) and cover distances of 2 and 4, pos1 is (0,0,-2) and pos2 is
        /// (0,0,-4).
        /// </summary>
        void GetRunDownCoverLocations( eThrowLocation firstBase, eThrowLocation nextBase, out Vector3 pos1, out Vector3 pos2 ) {

            Base firstBpos = ManagerSingleton<BallGameModel>.Instance.Bases[(int)firstBase];
            Base nextBasePos = ManagerSingleton<BallGameModel>.Instance.Bases[(int)nextBase];
            Vector3 bases01Pos = firstBpos.GetPosition().WithY(0);
            Vector3 bases02Pos = nextBasePos.GetPosition().WithY(0);
            Vector3 dirBase1ToNextBase = (bases02Pos - bases01Pos).normalized;
            pos1 = bases01Pos - dirBase1ToNextBase * ManagerSingleton<BallGameModel>.Instance.GetCoverDistance(eCoverType.Closest);
            pos1.y = 0;
            pos2 = bases01Pos - dirBase1ToNextBase * ManagerSingleton<BallGameModel>.Instance.GetCoverDistance(eCoverType.Furtest);
            pos2.y = 0;
        }


        /// <summary>
        /// Fielders already chasing in a rundown are not added, so they never get a second rundown
        /// job.
        /// </summary>
        public void AddAvailableFielder( ref List<Fielder> fielderList, eDefensePosition position ) {

            Fielder fielder = ManagerSingleton<BallGameModel>.Instance.GetFielder(position);
            if( !fielder.IsChasingInRundown ) {
                fielderList.Add( fielder );
            }
        }

        /// <summary>
        /// Each supported direction between a pair of bases gets its own fixed group of three
        /// positions, minus any fielder already chasing. A pair not listed here returns an empty
        /// list, and AssignRundownPositions then assigns nothing at that end.
        /// </summary>
        public List<Fielder> GetAvailableFieldersForRunDownCover( eBaseType startBase, eBaseType nextBase ) {

        List<Fielder> availableFielders = new List<Fielder>();

            if ( startBase == eBaseType.ke_FirstBase && nextBase == eBaseType.ke_SecondBase )
            {
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_FirstBase );
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_Pitcher );
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_RightField );
            }
            else if( (startBase == eBaseType.ke_SecondBase && nextBase == eBaseType.ke_FirstBase) || ( startBase == eBaseType.ke_SecondBase && nextBase == eBaseType.ke_ThirdBase ) )
            {
                AddAvailableFielder(ref availableFielders, eDefensePosition.ke_Shortstop);
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_CenterField );
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_SecondBase );
            }
            else if( startBase == eBaseType.ke_ThirdBase && nextBase == eBaseType.ke_SecondBase )
            {
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_Pitcher );
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_LeftField );
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_ThirdBase );
            }
            else if (startBase == eBaseType.ke_ThirdBase && nextBase == eBaseType.ke_HomePlate)
            {              
                AddAvailableFielder(ref availableFielders, eDefensePosition.ke_Shortstop);
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_LeftField );
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_ThirdBase );
            }
            else if( startBase == eBaseType.ke_HomePlate && nextBase == eBaseType.ke_ThirdBase )
            {
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_Pitcher );
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_Catcher );
                AddAvailableFielder( ref availableFielders, eDefensePosition.ke_FirstBase );
            }        

            return availableFielders;
        }

        void DebugPrintRundownGroup(List<Fielder> rundownGroup)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("RunDown group : ");
            foreach( Fielder fielder in rundownGroup ) {
                builder.Append(fielder.DefensivePosition + ", ");
            }
            Debug.Log(builder.ToString());
        }


        /// <summary>
        /// Staffs one end of the rundown, at firstBase. The cover slots of the base are cleared
        /// first. Each group member gets the rundown info, then the ball holder, if not already
        /// tagging, starts chasing the runner. A fielder stays as base defender if already on the
        /// base, otherwise ForceCoverBase picks one. The remaining fielders become the closest and
        /// farthest backing covers.
        /// </summary>
        public void AssignRundownPositions( eBaseType firstBase, eBaseType nextBase, Runner runner )
        {
            Base baseToCover = Bases[(int)firstBase];
            baseToCover.FirstCoveringFielder = null;
            baseToCover.SecondCoveringFielder = null;

            List<Fielder> availableFielders = GetAvailableFieldersForRunDownCover( firstBase, nextBase );
            if( availableFielders.Count == 0 ) {
                return;
            }

            foreach( Fielder fielder in availableFielders ) {
                fielder.SetNewRundownInformation(firstBase, nextBase, runner);
            }

            // The ball holder is looked up only inside this end's group, so a holder who is not
            // listed for this pair does not chase from here.
            Fielder ballHolder = ( Baseball.Owner != null ) ? availableFielders.Find(f => f.HasBall) : null;
            if ( ballHolder != null && !ballHolder.IsTagging ) {
                ballHolder.FielderRole.StartRundownTagRunner(firstBase, nextBase, runner);
                availableFielders.Remove( ballHolder );
            }
            Fielder firstBaseFielder = baseToCover.DefendingFielder;
            // The current defender is kept only if he is on the base and not chasing. Otherwise
            // the closest remaining group member is forced onto the base, and this may be null if
            // nobody remains.
            if( firstBaseFielder != null && !firstBaseFielder.IsChasingInRundown && firstBaseFielder.IsTouchingLocation( firstBase.GetThrowLocation() ) ) {
                availableFielders.Remove( firstBaseFielder );
            } else {
                firstBaseFielder = ForceCoverBase( availableFielders, firstBase );
            }
            // Removing a fielder who is not in the list, or null, leaves the list unchanged, so
            // this line is safe after either branch.
            availableFielders.Remove( firstBaseFielder );
            Vector3 covePos1, covePos2;
            GetRunDownCoverLocations( firstBase.GetThrowLocation(), nextBase.GetThrowLocation(), out covePos1, out covePos2 );
            if( baseToCover.FirstCoveringFielder == null ) {
                Fielder closestFielder = GetClosestFielder( availableFielders, covePos1 );
                if( closestFielder != null ) {
                    baseToCover.FirstCoveringFielder = closestFielder;
                    closestFielder.StartRunDownCover( firstBase, nextBase, runner, eCoverType.Closest, covePos1 );
                    availableFielders.Remove( closestFielder );
                }
            }            
            // The second cover is simply the first fielder left in the list, not the one nearest
            // pos2. Example: a group of three where one holds the ball and one takes the base
            // leaves a single fielder, who becomes the first cover, and the second slot stays
            // empty.
            if (baseToCover.SecondCoveringFielder == null && availableFielders.Count > 0 ) {
                Fielder fielder = availableFielders[0];
                if( fielder != null ) {
                    baseToCover.SecondCoveringFielder = fielder;
                    fielder.StartRunDownCover( firstBase, nextBase, runner, eCoverType.Furtest, covePos2 );
                }
            }
        }

        /// <summary>
        /// Both ends are staffed, each from its own group, by calling the assignment again with the
        /// bases swapped.
        /// </summary>
        void OnRunDownStarted(eBaseType firstBase, eBaseType nextBase, Runner runner){       
            AssignRundownPositions(firstBase, nextBase, runner);
            AssignRundownPositions(nextBase, firstBase, runner);
        }
    #endregion
    }
}
