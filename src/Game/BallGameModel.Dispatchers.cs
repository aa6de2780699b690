/*
 * Turns game events into updates of the ball game model's shared state. Those events include
 * pitches, catches, drops, hits, runs, outs, forfeits and home-run replays. Most Dispatch methods
 * store state first and then raise the matching On... event, so listeners read the new values.
 * Several handlers are mirrored to peers: the sender calls SendServerToClientRPC or SendRPC, and
 * the [RPC] receiver runs the same logic locally. Catch handling goes through CatchSolver and
 * FielderDispatcher to choose a BestCatcher and then re-plans support fielders and playbook roles.
 * Pitches flow from DispatchPitchCaught to OnReadyToCallPitch to DispatchPitchResult, then to
 * RecordOut or DispatchOffenseEvent, while GetGameOverType reads runs, Outs and the forfeit fields
 * to decide whether the play or the game ends.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Game.debug;
using GameFramework;
using GameFramework.debug;
using UnityEngine;

#endregion

namespace Game
{
    /// <summary>
    /// This singleton is responsible for controlling the ball game mode logic and acts as
    /// a library of methods accessible to other classes and states.
    /// </summary>
    public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject
    {
        #region private methods

        /// <summary>
        /// Places support fielders in a line of evenly spaced backup spots beyond the primary
        /// catch. When the ball leaves the field the line runs out from the fence; otherwise it
        /// runs past the drop point. The diving catch radius is the spacing unit.
        /// </summary>
        private void SetSupportingFielderPositions(List<Fielder> supportFielders, float minBestCatchTime)
        {
            float horizontalDistanceOffsetFromBestCatch = 0.5f;

            // Diving-catch radius, with both flags false; each support fielder is placed one
            // radius further out than the one before.
            float catchZoneRadius = ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetCatchRadius(eCatchType.Diving, false, false);

            // When the ball will end outside the field, support fielders line up along the normal
            // of the first fence hit rather than along the ball's path.
            if (Baseball.Trajectory.TerminateOutside)
            {
                Vector3 fencePosition = Baseball.Trajectory.GetPosition(Baseball.Trajectory.FirstFenceTime);

                for (int i = 0; i < supportFielders.Count; i++)
                {
                    // Worked example with a radius of 2: fielder 0 sits 0.5 + 2 = 2.5 units from
                    // the fence point along the normal, fielder 1 at 4.5 and fielder 2 at 6.5. In
                    // this branch every support fielder gets a spot, wherever it stands now.
                    Vector3 supportPosition = Baseball.Trajectory.FirstFenceEvent.Normal * (horizontalDistanceOffsetFromBestCatch + catchZoneRadius * (i + 1f)) + fencePosition;
                    supportFielders[i].SetSupportPosition(supportPosition);
                    // Clearing catches after assigning the support spot means no support fielder
                    // keeps a catch plan from before the move.
                    supportFielders[i].ResetCatches();
                }
            }
            else
            {
                // Ground-plane (XZ) projection of the best catcher's planned catch point; heights
                // are ignored in the distance test below.
                Vector2 ballDropPosition = Vector3Ext.ToVector2XZ(BestCatcher.GetBestCatchPosition());

                float distanceToKeepBetweenSupportAndBestCatch = catchZoneRadius;
                int supportFielderIndex = 0;

                // Normalized horizontal direction of the second sub-trajectory, so supports are
                // stacked past the drop point in the direction the ball keeps travelling; index 1
                // needs at least two sub-trajectories.
                Vector2 supportDirection = Baseball.Trajectory.SubTrajectory[1].trajectory.HorizontalVelocity.normalized;

                // first, find the fielders in which the best catcher is still too far away, in which case their best catch position is outside of the available bubble
                for (int i = 0; i < supportFielders.Count; i++)
                {
                    float distanceToBestCatch = Vector3Ext.ToVector2XZ(supportFielders[i].GetBestCatchPosition()).DistanceTo(ballDropPosition);

                    // Only fielders whose own catch point lies within one radius of the drop point
                    // are moved; the rest keep their positions but still have their catches reset.
                    if (distanceToBestCatch < distanceToKeepBetweenSupportAndBestCatch)
                    {
                        supportFielderIndex++;
                        // Example with radius 2, drop point (10, 20) and direction (1, 0): the
                        // first close fielder goes to XZ (14, 20) and the second to (16, 20). The
                        // index only rises for fielders that are moved, so no gap is left for
                        // those that stay.
                        Vector3 supportBestCatchPosition = Vector2Ext.ToVector3XZ(ballDropPosition) + Vector2Ext.ToVector3XZ((distanceToKeepBetweenSupportAndBestCatch + catchZoneRadius * supportFielderIndex) * supportDirection);
                        supportFielders[i].SetSupportPosition(supportBestCatchPosition);
                    }

                    supportFielders[i].ResetCatches();
                }
            }
        }

        #endregion

        #region system dispatchers
        /// <summary>
        /// This and the following thin dispatchers forward straight to the matching event with no
        /// state change of their own.
        /// </summary>
        public void DispatchFielderTagBase(Fielder fielder, eThrowLocation tagLocation)
        {
            OnFielderTagBase(fielder, tagLocation);
        }

        public void DispatchFielderIsCutoff(Fielder fielder)
        {
            OnFielderIsCutoff(fielder);
        }

        public void DispatchPitchStarted()
        {
            OnPitchStarted();
        }

        public void DispatchPitch(PitchData pitch)
        {
            // The pitch is stored on the ball before OnPitch is raised, so handlers reading
            // Baseball.PitchData see this pitch.
            Baseball.PitchData = pitch;
            OnPitch(pitch);
        }

        /// <summary>
        /// Counts an automatic pitch against the user returned by GetPlayingUserDefense and marks
        /// that user as offense on the last pitch. Once the count is above
        /// RankConstants.AutomaticPitchLimit, it forfeits the defense side; with a limit of 3, the
        /// fourth automatic pitch triggers the forfeit.
        /// </summary>
        public void OnAutomaticPitch()
        {
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            PlayingUser offensePlayingUser = gameSetup.GetPlayingUserDefense();

            gameSetup.IncrementAutomaticPitchOffense(offensePlayingUser);
            gameSetup.SetOffenseOnLastPitch(offensePlayingUser, true);

            // Strictly greater, so reaching the limit exactly does not forfeit.
            if (gameSetup.GetUserAutomaticPitchNumber(offensePlayingUser) > RankConstants.AutomaticPitchLimit)
            {
                TriggerForfeit((int)this.GetDefenseSide(), (int)eForfeitType.ExceedAutomaticPitchLimit);
            }
        }

        /// <summary>
        /// Works out which side forfeits from the local point of view. An observer always sends the
        /// forfeit to others by RPC and applies it locally only on disconnect; a non-observer
        /// applies it locally and sends nothing.
        /// </summary>
        public void ForceForfeit(eForfeitType forfeitType, bool otherIsWinner)
        {
            TeamSide teamSideWhoForfeit;
            // The observer and non-observer branches swap which side is picked for the same
            // otherIsWinner value.
            if(IsNetworkObserver)
            {
                //if otherIsWinner that means the observer is the one forfeiting but by default sends messages from the offensive team side perspective; here we need it to be in the defensive team side perspective.
                teamSideWhoForfeit = otherIsWinner ? GetDefenseSide() : GetOffenseSide();

                // On disconnect the observer raises OnGameForfeit and applies the forfeit to
                // itself before also sending it on.
                if(forfeitType == eForfeitType.Disconnected) //upon BGO disconnect, triggers the win screen on their end
                {
                    OnGameForfeit();

                    TriggerForfeit((int)teamSideWhoForfeit, (int)forfeitType);
                }

                SendRPC("TriggerForfeit", RPCMode.Others, (int)teamSideWhoForfeit, (int)forfeitType);
            } else
            {
                //if otherIsWinner that means the network peer is the one forfeiting but by default sends messages from the offensive team side perspective; here we need it to be in the offensive team side perspective.
                teamSideWhoForfeit = otherIsWinner ? GetOffenseSide() : GetDefenseSide();

                TriggerForfeit((int)teamSideWhoForfeit, (int)forfeitType);
            }
        }

		/// <summary>
		/// Works both as the RPC target and as the local entry point. The forfeit fields must be
		/// set before GetGameOverType runs, since it returns ForfeitEnding only when _forfeitType
		/// is not NotForfeit, and only after the mercy and regulation checks.
		/// </summary>
		[RPC]
		public void TriggerForfeit(int teamSideWhoForfeit, int forfeitType)
		{
		    _forfeitTeam = (TeamSide) teamSideWhoForfeit;
		    _forfeitType = (eForfeitType) forfeitType;

            eGameOverType gameOverType = GetGameOverType();
            SetEndGameType((int)gameOverType);

            // A live play is closed through EndPlay; otherwise the game is ended directly.
            if (PlayActive)
                EndPlay(); 
            else
                EndGame();
		}

        /// <summary>
        /// The ball is declared dead first in both cases. A batter who swung is charged a strike
        /// rather than awarded the hit-by-pitch.
        /// </summary>
        public void DispatchHitByPitch()
        {
            DispatchBallDead(eDeadBallType.HitByPitch);

            if (CurrentBatter.Swung)
            {
                PlayResult playResult = PlayResult.Strike;

                // Goes through DispatchPitchResult, so the strike updates the count and a third
                // strike records a strikeout.
                DispatchPitchResult(playResult);
            }
            else
            {
                CurrentBatter.PlayAnim(OffAnimHelper.AnimType.HitByPitch);
                CurrentBatter.SetRandomAnimParam("HitByPitch.HitByPitch");

                PlayResult playResult = PlayResult.HitByPitch;

                // Applied straight to the at-bat rather than through DispatchPitchResult, so no
                // strike-count change is broadcast for a hit-by-pitch.
                CurrentAtBat.ApplyPlayResult(playResult);
                DispatchOffenseEvent(eOffenseEvent.HitByPitch);
            }
        }

        /// <summary>
        /// Maps the base the batter reached to a hit type: first gives Single, second Double, third
        /// Triple and home HomeRun. Any other base yields eOffenseEvent.None, which is still
        /// dispatched.
        /// </summary>
        public void DispatchBatterReachedNewBase(eBaseType baseType)
        {
            eOffenseEvent offenseEvent;

            switch (baseType)
            {
                case eBaseType.ke_FirstBase:
                    offenseEvent = eOffenseEvent.Single;
                    break;
                case eBaseType.ke_SecondBase:
                    offenseEvent = eOffenseEvent.Double;
                    break;
                case eBaseType.ke_ThirdBase:
                    offenseEvent = eOffenseEvent.Triple;
                    break;
                case eBaseType.ke_HomePlate:
                    offenseEvent = eOffenseEvent.HomeRun;
                    break;
                default:
                    offenseEvent = eOffenseEvent.None;
                    break;
            }

            DispatchOffenseEvent(offenseEvent);
        }

        public void DispatchHomeRun()
        {
            DispatchBallDead(eDeadBallType.HomeRun);
            DispatchOffenseEvent(eOffenseEvent.HomeRun);
        }

        /// <summary>
        /// Runs when the home-run cutscene ends. If the runs scored during it ended the game, the
        /// game is finished instead of moving on to the next play.
        /// </summary>
        public void HomeRunCutsceneFinished()
        {
            eGameOverType gameOverType = GetGameOverType();

            if (gameOverType == eGameOverType.GameIsNotOver)
                EndPlayAndClearCallback();
            else
                FinallyEndGame();
        }

        /// <summary>
        /// Receiver side that sets the distance shown on the home-run sequence view.
        /// </summary>
        [RPC]
        public void RPC_HomeRunSequenceView_SetDistance(int dist)
        {
            UIScreenFactory.HomeRunSequenceViewInstance.SetDistance(dist);
        }

        /// <summary>
        /// Peers store the sender's run total first, so their replay shows the same count, then run
        /// the same sequence locally.
        /// </summary>
        [RPC]
        public void RPC_DispatchPlayHomeRunSequence(int runsScored)
        {
            _currentHomeRunTotal = runsScored;
            DispatchPlayHomeRunSequence();
        }

        /// <summary>
        /// Play the HomeRun Highlights as a replay.
        /// </summary>
        public void DispatchPlayHomeRunSequence()
        {
            // Sent before any local effect; this line also runs when the method is reached through
            // RPC_DispatchPlayHomeRunSequence.
            SendServerToClientRPC("RPC_DispatchPlayHomeRunSequence", RPCMode.Others, _currentHomeRunTotal);

            _isHomeRunSequencePlaying = true;
            // Substitution input is blocked while the replay plays.
            IsSubstitutionButtonPressAllowed = false;

            // The HUD may not exist; when it does, the score, batter and pitcher panels are hidden
            // for the replay.
            if(UIScreenFactory.HUDMenuViewInstance != null)
            {
                UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.ScorePanel, HUDVariables.eAnimationList.Hidden);
                UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentBatterPanel, HUDVariables.eAnimationList.Hidden);
                UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.CurrentPitcherPanel, HUDVariables.eAnimationList.Hidden);
            }

            OnPlayHomeRunSequence();
        }

        public void DispatchGroundRuleDouble()
        {
            DispatchBallDead(eDeadBallType.GroundRuleDouble);
            DispatchOffenseEvent(eOffenseEvent.GroundRuleDouble);
        }

        /// <summary>
        /// Cancels the pending foul call and clears the at-bat result, so the pitch is recorded as
        /// a strike instead of a foul, before OnFoulTip is raised.
        /// </summary>
        public void DispatchFoulTip()
        {
            Baseball.CancelFoulTrigger();
            CurrentAtBat.ClearResult();
            DispatchPitchResult(PlayResult.Strike);
            OnFoulTip();
        }

        /// <summary>
        /// The reason is stored before OnBallDead is raised, so handlers can read DeadBallType.
        /// </summary>
        public void DispatchBallDead(eDeadBallType deadBallType)
        {
            DeadBallType = deadBallType;
            OnBallDead(DeadBallType);
        }

        /// <summary>
        /// The batter is out at once through RecordOut, which also runs the batting-practice out
        /// adjustment and raises OnOut.
        /// </summary>
        public void DispatchInfieldFlyRule()
        {
            InfieldFlyCalled = true;
            RecordOut(CurrentBatter, eOutType.InfieldFlyOut);
            OnInfieldFly();
        }

        public void DispatchIntroStarted()
        {
            OnIntroStarted();
        }

        public void DispatchOutroStarted()
        {
            // The camera stops following before outro listeners run.
            ManagerSingleton<CameraManager>.Instance.StopFollowing();
            OnOutroStarted();
        }

        public void DispatchOutroDone()
        {
            OnOutroDone();
        }

        /// <summary>
        /// Server and clients both run this: the server broadcasts it, and clients receive it as an
        /// RPC. ScoreboardTransitionOutComplete is cleared at the start of each between-half-inning
        /// transition.
        /// </summary>
        [RPC]
        public void DispatchBetweenHalfInningStarted()
        {
            ScoreboardTransitionOutComplete = false;
            SendServerToClientRPC("DispatchBetweenHalfInningStarted", RPCMode.Others);

            OnBetweenHalfInningStarted();
            ManagerSingleton<CameraManager>.Instance.StopFollowing();
        }

        public void DispatchOnAiPitcherSelect(PlayerData playerToUse)
        {
            OnAiPitcherSelect(playerToUse);
        }

        public void DispatchOnForceAIPitcherSelect()
        {
            OnForceAIPitcherSelect();
        }

        public void DispatchOnAiBatterSelect(PlayerData playerToUse)
        {
            OnAiBatterSelect(playerToUse);
        }

        public void DispatchAiBatterReadyToListen()
        {
            OnAiBatterReadyToListen();
        }

        /// <summary>
        /// Marks the pitch as caught, then lets it be called unless the batter is mid-swing without
        /// having swung yet. In that case OnBatterSwung or OnBatterCheckedSwing calls
        /// OnReadyToCallPitch later.
        /// </summary>
        public void DispatchPitchCaught(Fielder ballCatcher)
        {
            WasPitchCaught = true;

            // During fielding or a steal, the catcher counts as the last fielder touching home
            // plate, and home plate coverage is assigned.
            if (ManagerSingleton<BallGameModel>.Instance.FieldingMode ||
                ManagerSingleton<BallGameModel>.Instance.StealAttemptOngoing)
            {
                Fielder fielder = GetFielder(eDefensePosition.ke_Catcher);
                fielder.LastTouchingBase = eBaseType.ke_HomePlate;

                FielderDispatcher.CoverBase(eBaseType.ke_HomePlate);
            }

            // Batting Practice - autoThrow strikes when CurrentBatter is null
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && CurrentBatter == null)
            {
                OnReadyToCallPitch();
            }
            else if (CurrentBatter != null)
            {
                // Waits while the batter is still in the Swinging state with Swung false; the
                // swing callbacks make the call once the swing resolves.
                if (CurrentBatter.Swung || CurrentBatter.BattingState != BattingState.Swinging)
                {
                    OnReadyToCallPitch();
                }
            }

            // A steal switches fielding mode on unless the pitch has already ended the at-bat with
            // a walk or hit-by-pitch. OnReadyToCallPitch above may have just applied that walk.
            if (StealAttemptOngoing && 
                CurrentAtBat.Result != AtBat.AtBatResult.Walk &&
                CurrentAtBat.Result != AtBat.AtBatResult.HitByPitch)
            {
                EnableFieldingMode(true, true);
            }

            OnPitchCaught();
        }

        /// <summary>
        /// Does nothing until WasPitchCaught is set, so swing callbacks that arrive before the
        /// catch have no effect. After that it is a strike if the batter swung, the ball entered
        /// the zone or AlwaysThrowStrikes is on, and a ball otherwise.
        /// </summary>
        public void OnReadyToCallPitch()
        {
            if (WasPitchCaught)
            {
                PlayResult playResult;

                // Batting Practice - autoThrow strikes when CurrentBatter is null
                if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && CurrentBatter == null)
                {
                    playResult = PlayResult.Strike;
                }
                else if (CurrentBatter.Swung || Baseball.EnteredStrikeZone || AlwaysThrowStrikes)
                {
                    playResult = PlayResult.Strike;
                }
                else
                {
                    playResult = PlayResult.Ball;
                }

                DispatchPitchResult(playResult);
            }
        }

        public void OnBatterSwung()
        {
            OnReadyToCallPitch();
        }

        public void OnBatterCheckedSwing()
        {
            OnReadyToCallPitch();
        }

        /// <summary>
        /// Handles every fielder catch in order. It clears any pickoff flag, checks a batted ball
        /// for a foul tip and settles a pending foul. Then it attaches the ball to the catcher and
        /// informs fielders and listeners.
        /// </summary>
        public void DispatchBallCaught(Fielder ballCatcher, bool isBareHandedCatch)
        {
            if (PickOff)
            {
                PickOff = false;
            }

            //check if ball hits a bat, in which case we are either a foul tip or a bunt
            if (Baseball.IsHit)
            {
                // A caught ball that touched the bat may be a foul tip; the check uses the
                // catching fielder.
                Baseball.DetectFoulTip(ballCatcher);
            }

            PlayLocation = ballCatcher.DefensivePosition;

            // should be cancelled already on bounce, but this handles the specific cases where the timing overlaps
            if (Baseball.FoulTrigger == eFoulTrigger.LandedFoulEndInFair && ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= Baseball.FoulIntersectionTime)
            {
                Baseball.CancelFoulTrigger();
                CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);
            }

            // Pause is disabled from the moment a fielder holds the ball.
            IsPauseButtonPressAllowed = false;

            // Passing true means a catch cancels a pending, not-yet-foul trigger whenever no foul
            // tip is possible.
            OnBallTouched(true);

            Baseball.Catch(ballCatcher, isBareHandedCatch); // ball will be allowed to touch the ground unexpectedly and we redirect it to the owner
            Baseball.AttachToOwner(Baseball.IsBareHandedCatch);

            FielderDispatcher.OnBallCaught(ballCatcher);

            OnBallCaught(ballCatcher);

            // Assisted fielding is switched off after every catch.
            DispatchAssistedFielding(false);

            // Foul-pole colliders are disabled on the first catch only; later catches leave them
            // as they are.
            if (Baseball.CatchCount == 1)
                EnableFoulPollColliders(false);
        }

        /// <summary>
        /// Switches both foul-pole capsule colliders together. If either object is missing, it logs
        /// an error and changes neither.
        /// </summary>
        public void EnableFoulPollColliders(bool enable)
        {
            if(FirstBaseColliderGameObject == null || ThirdBaseColliderGameObject == null)
            {
                Debug.LogError("A foul poll is missing!");
                return;
            }
            CapsuleCollider firstBaseColliderSC = FirstBaseColliderGameObject.GetComponent<CapsuleCollider>();
            CapsuleCollider thirdBaseColliderSC = ThirdBaseColliderGameObject.GetComponent<CapsuleCollider>();

            firstBaseColliderSC.enabled = enable;
            thirdBaseColliderSC.enabled = enable;
        }

        public void DispatchCatchEnded(Fielder ballCatcher)
        {
            OnBallCatchEnded(ballCatcher);
        }

        public void DispatchForceAIControll(RBIAgent agent)
        {
            OnForceAIControll(agent);
        }

        public void DispatchReleaseAIControll(RBIAgent agent)
        {
            OnReleaseAIControll(agent);
        }

        public void DispatchAssistedFielding(bool assistedFielding)
        {
            OnSetAssistedFielding(assistedFielding);
        }

        public void DispatchAutomaticFielding(bool automaticFielding)
        {
            OnSetAutomaticFielding(automaticFielding);
        }

        /// <summary>
        /// Assigns catches to the given fielders on the current trajectory and picks the best
        /// catcher by position. A user-controlled best catcher then gets its own catch list, while
        /// an AI one is given the best-catcher role. The -1 and 0 defaults are passed straight to
        /// CatchSolver.GetCatchesList.
        /// </summary>
        private void FindBestCatcher(List<Fielder> fielderList, int numberOfTrajToCheckForUser = -1, int startTrajectoryIndex = 0, bool onHit = true)
        {
            CatchSolver.AssignCatches(fielderList, Baseball.Trajectory, onHit);
            BestCatcher = CatchSolver.FindBestCatcherFromPosition(fielderList);

            // When no catcher is found, BestCatcher is left null and the method returns, so
            // callers check it for null.
            if(BestCatcher == null)
            {
                Debug.LogError("Could not find a best catcher");
                return;
            }

            if(!BestCatcher.IsAIControlled())
            {
                BestCatcher.SetCatches(CatchSolver.GetCatchesList(BestCatcher, Baseball.Trajectory, numberOfTrajToCheckForUser, startTrajectoryIndex, false, onHit));
             }
            else
            {
                BestCatcher.FielderRole.SetAsBestCatcher();
            }
        }

        /// <summary>
        /// The ball velocity at the current play time goes both to local listeners and to peers, so
        /// all receive the same value. Then every fielder is re-evaluated for the best catch with
        /// onHit false.
        /// </summary>
        public void DispatchThrownBallMissedTarget(eThrowLocation throwLocation)
        {
            Vector3 ballVelocity = Baseball.Trajectory.GetTangentialVelocity(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);
            OnOverthrow(throwLocation, ballVelocity);
            
            FindBestCatcher(FielderCollection.ToList(), -1, 0, false);

            SendServerToClientRPC("RPC_BallGameModel_DispatchOverthrow", RPCMode.Others, (int)throwLocation, ballVelocity);
        }

        /// <summary>
        /// Passes whether a game is in progress, together with the optional callback, to autosave
        /// listeners.
        /// </summary>
        public void DispatchTriggerAutosave(System.Action callback = null, bool isValid = true)
        {
            OnAutosaveTriggered(_gameInProgress, callback, isValid);
        }

        /// <summary>
        /// Receiver side that raises OnOverthrow with the sender's location and velocity, without
        /// recomputing catchers.
        /// </summary>
        [RPC]
        public void RPC_BallGameModel_DispatchOverthrow(int targetLocation, Vector3 velocity)
        {
            OnOverthrow((eThrowLocation)targetLocation, velocity);
        }

        /// <summary>
        /// Any touch marks the ball as touched by a fielder. If the ball is not yet foul, the
        /// pending foul is cancelled and the ball declared in play in two cases: a catch with no
        /// foul tip possible, or a foul trigger from crossing the first- or third-base line.
        /// </summary>
        private void OnBallTouched(bool caught)
        {
            WasBallTouchedByFielder = true;
            if (Baseball.FoulTrigger != eFoulTrigger.None && !IsBallFoul)
                if ((caught && !Baseball.IsFoulTipPossible) ||
                    Baseball.FoulTrigger == eFoulTrigger.CrossFirstBaseLine ||
                    Baseball.FoulTrigger == eFoulTrigger.CrossThirdBaseLine)
                {
                    Baseball.CancelFoulTrigger();
                    CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);
                }
        }

        /// <summary>
        /// The pitcher's mound object is shown only in the Bat and NoDoubter camera modes and
        /// hidden in every other mode.
        /// </summary>
        private void OnCameraModeChanged(CameraMode Mode)
        {
            if (pitchersMound != null)
            {
                if (Mode == CameraMode.Bat || Mode == CameraMode.NoDoubter)
                {
                    pitchersMound.SetActive(true);
                }
                else
                {
                    pitchersMound.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Clears catches on every fielder; DispatchCatchFailed calls this before rebuilding
        /// catchers after a touched drop.
        /// </summary>
        public void ResetAllCatches()
        {
            List<Fielder> allFielders = FielderCollection.ToList();

            for (int idx = 0; idx < allFielders.Count; idx++)
            {
                allFielders[idx].ResetCatches();
            }
        }

        /// <summary>
        /// Orders the support fielders and makes sure each has catches. Then it sends the first one
        /// in order to catch the ball; with no support fielders, nothing happens.
        /// </summary>
        public void RecalculateSupportCatches(int previousTrajIndex)
        {
            List<Fielder> filteredFielders = GetSupport();

            // Check if the current support fielder should be the best catcher
            if(filteredFielders.Count > 0)
            {
                // DetermineSupportOrder reorders the list in place, so index 0 afterwards is the
                // fielder sent to catch.
                DetermineSupportOrder(ref filteredFielders);
                for (int idx = 0; idx < filteredFielders.Count; ++idx)
                {
                    if(!filteredFielders[idx].HasCatches)
                    {
                        filteredFielders[idx].RecalculateCatches();
                    }
                }

                filteredFielders[0].FielderRole.CatchBall();
            }
        }

        /// <summary>
        /// Called when a fielder drops the ball or tries to throw it but the throw targets miss (the ball is 'touched')
        /// </summary>
        public void DispatchCatchFailed(Fielder failedFielder, bool ballTouched, bool isError, bool isStunned, int lastCatchTrajIndex)
        {
            // Without a trajectory, or outside fielding mode, nothing happens at all, including
            // the error record.
            if (Baseball.Trajectory != null)
            {
                int currentTrajIndex = Baseball.Trajectory.LastTrajectoryIndex;
                // Sub-trajectory index at the current play time, passed on to
                // RecalculateSupportCatches.
                int nextSubtrajIndex = ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory.GetSubTrajectoryIndex(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);
                if (ManagerSingleton<BallGameModel>.Instance.FieldingMode)
                {
                    // The fielder's throw target and type are cleared along with the failed catch.
                    failedFielder.FailCatch(isError, isStunned, ballTouched);
                    failedFielder.ThrowLocation = eThrowLocation.ke_None;
                    failedFielder.ThrowType = eThrowType.None;

                    OnCatchFailed(failedFielder, isError, isStunned, ballTouched);                

                    // A touched ball rebuilds the whole catch plan from the outfield wedges. A
                    // clean miss only recomputes the failing fielder and the wedge fielders
                    // lacking catches, then re-plans supports.
                    if (ballTouched)
                    {
                        // A ball dropped in fair territory can no longer turn foul.
                        if (!failedFielder.IsInFoulTerritory())
                        {
                            Baseball.CancelFoulTrigger();
                        }

                        ResetAllCatches();
                        OnBallTouched(false);
                        Baseball.OnDropped(failedFielder);

                        // Note that this branch passes false as the second argument, while the
                        // clean-miss branch passes true.
                        List<Fielder> outfieldWedgeFielders = AIManager.GetFielderFromWedges(Baseball.Trajectory, false, isError);

                        // in this case all fielders are already catching the normal way, update everyone's catches
                        FindBestCatcher(outfieldWedgeFielders, -1, 0, false);
                        // notify that we have a new best catcher so that necessary playbook actions can be executed
                        if (BestCatcher != null)
                        {
                            BestCatcherPosition = BestCatcher.DefensivePosition;
                            DispatchReassignPlaybookActions(failedFielder);
                        }
                    } else if(ManagerSingleton<BallGameModel>.Instance.Baseball.Trajectory != null)
                    {
                        // The failed fielder recomputes first so it can still compete to be best
                        // catcher below.
                        failedFielder.RecalculateCatches();

                        List<Fielder> filteredFielders = AIManager.GetFielderFromWedges(Baseball.Trajectory, true, isError);
                        // When a fielder drops the ball don't recalculate his catches
                        if (failedFielder.IsInfielder())
                        {
                            filteredFielders.Remove(failedFielder);
                        }

                        // we find the right fielders to recalculate catches
                        for (int idx = 0; idx < filteredFielders.Count; ++idx)
                        {
                            if (!filteredFielders[idx].HasCatches)
                            {
                                filteredFielders[idx].RecalculateCatches();
                            }
                        }

                        // Here the best catcher is chosen by time rather than by position as in
                        // FindBestCatcher.
                        BestCatcher = CatchSolver.FindBestCatcherFromTime(filteredFielders);
                        // notify the ball has been dropped and that we have a new best catcher so that necessary playbook actions can be executed
                        BestCatcherPosition = BestCatcher.DefensivePosition;
                        DispatchReassignPlaybookActions(failedFielder);

                        // Supports are re-planned after the new best catcher is set, so their
                        // order is based on it.
                        RecalculateSupportCatches(nextSubtrajIndex);
                    }

                    // Snapshots are refreshed after the catch changes in either branch.
                    this.FielderDispatcher.UpdateFielderSnapShots();

                    // Errors play a sound and are charged by the official scorer to the failed
                    // fielder's lineup entry.
                    if (isError)
                    {
                        ManagerSingleton<AudioScripts>.Instance.Error.Play();

                        _officialScorer.RecordError(failedFielder.LineupEntry);
                    }

                    // update new best catcher
                    if (failedFielder.IsAIControlled())
                    {
                        // After an AI fielder misses, the new best catcher becomes the focused
                        // fielder and the play location, and is told to catch.
                        if(BestCatcher != null)
                        {
                            FielderDispatcher.SetFocussedFielder(BestCatcher);
                            PlayLocation = BestCatcher.DefensivePosition;
                            BestCatcherPosition = BestCatcher.DefensivePosition;
                            BestCatcher.FielderRole.CatchBall();
                        }
                    }
                    else
                    {
                        if (BestCatcher != null)
                        {
                            // if the user is still the focus it means it could catch the ball on the way down so we don't interfere
                            // this check is purely for aesthetics i.e. avoiding a short swap from a shortstop to a left fielder if the 
                            // left fielder misses a tough catch but the shortstop is chasing the ball anyway
                            if (!BestCatcher.IsFocused)
                            {
                                BestCatcher.FielderRole.CatchBall();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives fresh catches to any support fielder without them; fielders that already have
        /// catches keep theirs.
        /// </summary>
        private void CheckSupportNeedsCatches()
        {
            List<Fielder> filteredFielders = GetSupport();

            for (int idx = 0; idx < filteredFielders.Count; ++idx)
            {
                if (!filteredFielders[idx].HasCatches)
                {
                    filteredFielders[idx].RecalculateCatches();
                }
            }
        }

        /// <summary>
        /// A steal also raises OnStealAttempt for the runner's next base, after the run event.
        /// </summary>
        public void DispatchRunToNextBase(Runner runner, bool InputDriven, bool steal, bool veer)
        {
            OnRunToNextBase(runner, InputDriven, steal, veer);
            if (steal)
                OnStealAttempt(runner.NextBase.BaseType, runner);
        }

        public void DispatchRunDownEnded(Runner runner)
        {
            // Clear locked base coverage values set by fielders to let them pick the best one again
            foreach (Base singleBase in Bases)
            {
                singleBase.FirstCoveringFielder = null;
                singleBase.SecondCoveringFielder = null;
            }

            OnRunDownEnded(runner);
        }

        /// <summary>
        /// Called when a ball  is dropped or a throw is missed and we have a new best catcher
        /// </summary>
        public void DispatchReassignPlaybookActions(Fielder failedFielder)
        {
            if (failedFielder.IsInfielder() && BestCatcher.IsOutfielder())
            {
                // if a new outfielder is catching, reset all fielders' catches and playbook actions to reassign them
                for (int idx = 0; idx < FielderCollection.Count; ++idx)
                {
                    // Every fielder's catches and role are wiped, and its behaviour-tree role set
                    // to None, before playbook actions are reassigned from the new best catcher's
                    // position.
                    FielderCollection[idx].ResetCatches();

                    // reset roles of all fielders

                    FielderCollection[idx].FielderRole.Reset();
                    FielderCollection[idx].FielderBT.SetRole(eRole.None);

                    // the new outfielder should be focused on the catch since the ball was just dropped
                    if (FielderCollection[idx].DefensivePosition == BestCatcherPosition)
                    {
                        FielderCollection[idx].RecalculateCatches();
                        FielderCollection[idx].FielderRole.CatchBall();
                    }

                    // Assigned to every fielder, including the new catcher after it has been told
                    // to catch.
                    FielderCollection[idx].FielderRole.AssignPlaybookActions(BestCatcherPosition);
                }
            }
        }

        /// <summary>
        /// Base coverage locks are cleared at both the start and the end of a rundown, so fielders
        /// choose covers afresh each time.
        /// </summary>
        public void DispatchRunDownStarted(eBaseType firstBase, eBaseType nextBase, Runner runner)
        {
            foreach (Base singleBase in Bases)
            {
                singleBase.FirstCoveringFielder = null;
                singleBase.SecondCoveringFielder = null;
            }

            OnRunDownStarted(firstBase, nextBase, runner);
        }

        public void DispatchRunDownThrowPointReached(eBaseType fromBase, eBaseType targetBase)
        {
            OnRunDownThrowPointReached(fromBase, targetBase);
        }

        public void DispatchReturnToPreviousBase(Runner runner, eThrowLocation location, bool InputDriven)
        {
            OnReturnToPreviousBase(runner, location, InputDriven);
        }

        public void DispatchRunDownDefendBase(eDefensePosition fielder, eBaseType baseType)
        {
            OnDefendBase(fielder, baseType);
        }

        /// <summary>
        /// Credits the runs to the scorer and adds them to _currentHomeRunTotal, which the home-run
        /// sequence sends to peers. If they end the game, as with a walk-off, the play ends; for
        /// example, 3 runners scoring adds 3 and raises OnRunScored(3).
        /// </summary>
        public void DispatchRunScored(List<RunInfo> runsInfo)
        {
            // Score a run in score board
            _officialScorer.ScoreRuns(runsInfo);

            // Add to global count of this at bat
            _currentHomeRunTotal += runsInfo.Count;

            OnRunScored(runsInfo.Count);

            // a run scored led to the game over (Walk-off homerun)
            eGameOverType gameOverType = GetGameOverType();
            if (gameOverType != eGameOverType.GameIsNotOver)
                EndPlay();
        }

        /// <summary>
        /// Applies the result, broadcasts a Strike or Ball count change with foul false, and turns
        /// a completed at-bat into an out or a walk before OnPitchResult. Any result other than
        /// Strike is reported as Ball.
        /// </summary>
        private void DispatchPitchResult(PlayResult pitchResult)
        {
            CurrentAtBat.ApplyPlayResult(pitchResult);
            DispatchStrikeCountChanged(pitchResult == PlayResult.Strike ? eStrikeCountChange.Strike : eStrikeCountChange.Ball, false, Baseball.PitchData);

            // Only StrikeOut and Walk are handled here; other completed results raise no extra
            // event.
            if (CurrentAtBat.IsAtBatComplete())
            {
                if (CurrentAtBat.Result == AtBat.AtBatResult.StrikeOut)
                {
                    RecordOut(CurrentBatter, eOutType.StrikeOut);
                }
                else if (CurrentAtBat.Result == AtBat.AtBatResult.Walk)
                {
                    DispatchOffenseEvent(eOffenseEvent.Walk);
                }
            }

            OnPitchResult(pitchResult);
        }

        /// <summary>
        /// Throws from the ball owner's position, raised to the throw reception height.
        /// </summary>
        private float GetThrowTimeToLocation(float throwSpeed, Vector3 target)
        {
            return GetThrowTimeToLocation(throwSpeed, Baseball.Owner.GetPosition().WithY(FielderConstants.ThrowReceptionHeight), target);
        }

        /// <summary>
        /// Builds a launch velocity capped at the maximum throwing angle and simulates a trajectory
        /// starting now. It solves that trajectory over the straight-line distance to the target to
        /// get the flight time.
        /// </summary>
        private float GetThrowTimeToLocation(float throwSpeed, Vector3 throwPosition, Vector3 target)
        {
            Vector3 throwVelocity = BallisticTrajectory.GetLaunchVelocity(throwPosition, target, throwSpeed, Physics.gravity.y, FielderConstants.MaxThrowingAngle);

            BaseballTrajectory trajectory = new BaseballTrajectory(throwPosition, throwVelocity, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, Physics.gravity.y, Baseball.Constants, false, false, target.ToVector2XZ(), Baseball.Constants.GetMaxCatchHeight(eCatchZoneType.Normal), true);
            float throwDuration = 0;
            trajectory.Solve(Vector3.Distance(target, throwPosition), out throwDuration);

            return throwDuration;
        }

        /// <summary>
        /// Marks a steal and gets the fielders available to cover the target base. It has them
        /// cover first, second and third in that order, then starts the runner as a steal.
        /// </summary>
        public void DispatchStealAttempt(eBaseType baseType, Runner runner, bool inputDriven)
        {
            StealAttemptOngoing = true;

            List<Fielder> alreadyCoveringFielders = FielderDispatcher.GetAvailableFieldersForCover(baseType);
            FielderDispatcher.CoverBase(alreadyCoveringFielders, eBaseType.ke_FirstBase);
            FielderDispatcher.CoverBase(alreadyCoveringFielders, eBaseType.ke_SecondBase);
            FielderDispatcher.CoverBase(alreadyCoveringFielders, eBaseType.ke_ThirdBase);

            DispatchRunToNextBase(runner, inputDriven, true, false);
        }

        /// <summary>
        /// Acts only on a change, so repeated calls with the same value raise no event and send no
        /// RPC. Enabling for a steal uses delay 0; every other case passes -1.
        /// </summary>
        public void EnableFieldingMode(bool enable, bool stealing = false)
        {
            if (enable != FieldingMode)
            {
                FieldingMode = enable;

                if (enable && stealing)
                {
                    OnFieldingModeEnabled(FieldingMode, 0f);
                }
                else
                {
                    OnFieldingModeEnabled(FieldingMode, -1f); // no delay                    
                }

                // Peers always receive stealing as false, so on their side the delay is -1 even
                // when a steal enabled the mode.
                SendServerToClientRPC("RPC_EnableFieldingMode", RPCMode.Others, enable, false);
            }
        }

        /// <summary>
        /// Receiver that re-runs EnableFieldingMode. Because of the change check, it only raises
        /// the event and sends the RPC when the value actually differs locally.
        /// </summary>
        [RPC] 
        private void RPC_EnableFieldingMode(bool enable, bool stealing)
        {
            EnableFieldingMode(enable, stealing);
        }

        /// <summary>
        /// Adjusts Outs after each out in batting practice. The default mode drops the count to 2
        /// once it reaches kOutPerInningSide, NoOutsNoBalls resets it to 0 and UnlimitedStrikes
        /// leaves it alone. Any other mode's numeric value becomes the out count.
        /// </summary>
        private void ProcessBattingPracticeOutMode()
        {
            switch (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeOutMode)
            {
                case eBattingPracticeOutMode.DefaultOutMode:
                    {
                        if (Outs >= kOutPerInningSide)
                        {
                            Outs = 2;
                        }
                    }
                    break;
                case eBattingPracticeOutMode.NoOutsNoBalls:
                    {
                        Outs = 0;
                    }
                    break;
                case eBattingPracticeOutMode.UnlimitedStrikes:
                    {
                        // Do nothing
                    }
                    break;
                default:
                    {
                        Outs = (int)ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeOutMode;
                    }
                    break;
            }
        }

        /// <summary>
        /// Outs rises before the batting-practice adjustment, so the adjustment sees the new count.
        /// The per-play counter passed to OnOut counts outs within the current play.
        /// </summary>
        public void RecordOut(Runner runner, eOutType outType)
        {
            ++Outs;

            if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice)
            {
                ProcessBattingPracticeOutMode();
            }

            ++_currentPlayOutCount;
            OnOut(runner, outType, _currentPlayOutCount);

            // Checked after the batting-practice adjustment, so modes that lower Outs never
            // trigger the pitcher's excited face here.
            if (Outs == kOutPerInningSide)
            {
                Fielder pitcher = FielderCollection.Find(f => f.DefensivePosition == eDefensePosition.ke_Pitcher);
                FacialAnimHelper.UpdateFacialMood(FacialAnimHelper.AnimType.Excited, pitcher);
            }
        }

        public void DispatchRunnerTouchedBase(Runner runner, eBaseType baseType)
        {
            OnRunnerTouchedBase(runner, baseType);
        }

        /// <summary>
        /// A null runner always raises OnSafeCall with null. A real runner gets the call only once,
        /// guarded by HasSafeBeenCalled.
        /// </summary>
        public void SafeRunner(Runner runner, eBaseType baseType)
        {
            if (runner == null)
                OnSafeCall(runner, baseType);
            else
                if (!runner.HasSafeBeenCalled)
            {
                OnSafeCall(runner, baseType);
                runner.HasSafeBeenCalled = true;
            }
        }

        /// <summary>
        /// Builds the at-bat from the current batter and pitcher, then broadcasts a None count
        /// change with no pitch data.
        /// </summary>
        public void InitNextAtBat()
        {
            CurrentAtBat = new AtBat(GetCurrentBatter(), GetCurrentPitcher());
            DispatchStrikeCountChanged(eStrikeCountChange.None, false, null);
        }

        /// <summary>
        /// Invokes the delegate directly, so it must be assigned before any count change is
        /// dispatched.
        /// </summary>
        private void DispatchStrikeCountChanged(eStrikeCountChange change, bool foul, PitchData pitchData)
        {
            _strikeCountDelegate(change, foul, pitchData);
        }

        /// <summary>
        /// While _noEndHalfInnind is set, the half inning never ends, whatever the out count.
        /// </summary>
        public bool IsHalfInningOver()
        {
            if (_noEndHalfInnind)
                return false;

            return Outs >= kOutPerInningSide;
        }

        /// <summary>
        /// Checks run in this order: mercy rule, regulation ending, trial-mode tie, then forfeit. A
        /// mercy or normal ending therefore takes priority over a recorded forfeit.
        /// </summary>
        public eGameOverType GetGameOverType()
        {
            int homeRuns = Score.GetTotalTeamRuns(TeamSide.Home);
            int awayRuns = Score.GetTotalTeamRuns(TeamSide.Away);
            
            // The mercy rule applies only in the bottom half. Once that half is over, an away lead
            // of 10 or more ends the game; while it is live, a home lead of 10 or more ends it at
            // once. For example, home 12 and away 2 mid-inning gives MercyEnding.
            if (GlobalData.GameSetup.GetMercyRule() && InningSide == InningSide.Bottom)
            {
                if (IsHalfInningOver())
                {
                    if (awayRuns >= homeRuns + 10)
                        return eGameOverType.MercyEnding;
                }
                else
                {
                    if (homeRuns >= awayRuns + 10)
                        return eGameOverType.MercyEnding;
                }
            }

            // Inning plus one is compared with NbInnings, so with 9 innings this applies from
            // Inning 8 on. For example, Inning 8, bottom half, home 5 and away 4 meets condX and
            // ends the game straight away.
            if (Inning + 1 >= GlobalData.GameSetup.NbInnings)
            {
                bool condX = InningSide == InningSide.Bottom && homeRuns > awayRuns;
                bool condY = InningSide == InningSide.Top && IsHalfInningOver() && homeRuns > awayRuns;
                bool condZ = InningSide == InningSide.Bottom && IsHalfInningOver() && homeRuns < awayRuns;

                if (condX || condY || condZ)
                    return eGameOverType.NormalEnding;
                else
                {
                    // In trial mode, a tie after the final bottom half is over also ends the game.
                    if (Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
                    {
                        if (InningSide == InningSide.Bottom && IsHalfInningOver() && homeRuns == awayRuns)
                            return eGameOverType.NormalEnding;
                    }
                }
            }

            //Return forfeit ending only when the forfeit type is other than NotForfeit.
            if (_forfeitType != eForfeitType.NotForfeit)
            {
                return eGameOverType.ForfeitEnding;
            }

            return eGameOverType.GameIsNotOver;
        }

        /// <summary>
        /// Returns null while the fielder collection has not been created.
        /// </summary>
        public Fielder GetFielder(eDefensePosition defensePosition)
        {
            return FielderCollection != null ? FielderCollection.Get(defensePosition) : null;
        }

        /// <summary>
        /// The array is indexed by the enum's integer value.
        /// </summary>
        public Transform GetFielderDefaultPosition(eDefensePosition defensePosition)
        {
            return _defenseDefaultPositions[(int)defensePosition];
        }

        /// <summary>
        /// Skipped during instantiation and destruction. Otherwise it clears SetupNewHalfInning,
        /// turns fielding mode off except during the outro, and resets the dropped bat.
        /// </summary>
        public void FinishedInitializing()
        {
            if (State != eBallGameState.Instantiation && State != eBallGameState.Destruction)
            {
                SetupNewHalfInning = false;

                if (State != eBallGameState.Outro)
                {
                    EnableFieldingMode(false, false);
                }

                DroppedBat.Reset();
            }
        }

        private void DispatchOffenseEvent(eOffenseEvent offenseEvent)
        {
            //-1 for batter because at this point no further runners might be deactivated yet (at atBatEnded this counter get cleared)
            uint bases = (uint)(RunnerCollection.ActiveRunners.Count + RunnerCollection.BattedInRunners.Count + RunnerCollection.RetiredRunners.Count - 1);
            // Example: 2 active, 1 batted-in and 0 retired runners gives bases = 2 + 1 + 0 - 1 =
            // 2.
            OnOffenseEvent(offenseEvent, CurrentBatter, bases);
        }

        #endregion
    }
}
