/*
 * Flies a pitched ball toward the plate by integrating its motion frame by frame instead of
 * following a precomputed trajectory. Entering caches the ball and batter, resets per-pitch
 * counters, starts the ball controller and wobble effect, and for drop pitches computes when the
 * drop begins. Each frame adds forward velocity, a constant-acceleration lateral break and, after
 * the drop start, a slowed forward step plus a downward break, then bounces off the ground, moves
 * the ball, checks the strike zone across the step and tests once for hit-by-pitch or a batter
 * dodge. Leaving stops the wobble, disposes the controller and clears the cached references.
 */
namespace Game
{
    using UnityEngine;

    using GameFramework;

    [RequireComponent(typeof(BaseballStateMachine))]
    public class BaseballStatePitched : State
    {
        public override bool In()
        {
            _baseball = ManagerSingleton<BallGameModel>.Instance.Baseball;
            _batter = ManagerSingleton<BallGameModel>.Instance.CurrentBatter;
            _lastLateralSpeed = 0.0f;
            _lastDownwardSpeed = 0;
            _hitByPitchTested = false;

            _ballTimeDropCounter = 0;

            _baseball.BallSpinner.Reset();
            _baseball.InitiatePitchingVelocity();

            _baseball.BallPitched();

            // The controller is created for the user defense device and must be disposed in Out.
            _ballController = ControllerFactory.CreateBallController(_baseball, ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device);
            _ballController.InitiatePitching();

            _baseball.WobbleEffect.Start(_baseball.PitchRight, _baseball.PitchData.WobbleAmplitude, _baseball.PitchData.WobbleFrequency, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);

            if (_baseball.PitchData.DropBall)
            {
                // Stored on the pitch data so Execute can compare it with the elapsed-time
                // counter.
                float startTime = ManagerSingleton<PitchCalculator>.Instance.CalculateDropPitchStartTime(_baseball.GetPosition(), _baseball.PitchVelocity);
                _baseball.PitchData.StartDropTime = startTime;
            }

            return true;
        }

        public override bool Execute()
        {
            if (GetSM().ExecuteTransitions())
            {
                return true;
            }

            float deltaTime = GetSM().DeltaTime;

            _ballController.Update(deltaTime);

            _baseball.BallSpinner.ExecutePitch();

            Vector3 pitchMovement;

            float lateralAcceleration = _baseball.LateralAcceleration * deltaTime;
            // Averaging old and new speed makes the step exact for constant acceleration; e.g.
            // acceleration 2 with dt 0.5 adds 1 to speed and moves (0 + 0.5)*0.5 = 0.25, equal to
            // 0.5*2*0.25.
            float lateralChange = (_lastLateralSpeed + 0.5f * lateralAcceleration) * deltaTime;
            _lastLateralSpeed += lateralAcceleration;

            pitchMovement = _baseball.PitchVelocity * deltaTime + lateralChange * _baseball.PitchRight;

            // Batting practice with forced lateral speed overrides the reported speed; otherwise
            // the live speed is written back into the setup.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice
                && ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForcePitchLateralSpeed)
            {
                _baseball.LateralSpeed = ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticePitchLateralSpeed;
            }
            else
            {
                _baseball.LateralSpeed = _lastLateralSpeed;
                ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticePitchLateralSpeed = _baseball.LateralSpeed;
            }

            if (_baseball.PitchData.DropBall)
            {
                _ballTimeDropCounter += deltaTime;

                // The counter sums frame times since the pitch began, so the drop starts at the
                // precomputed time.
                if (_ballTimeDropCounter >= _baseball.PitchData.StartDropTime)
                {
                    float dropPitchCoef = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.DropPitchForwardSlowdownCoefficient;

                    // Once dropping, the forward step is scaled by the slowdown coefficient and
                    // the downward break is integrated like the lateral one, along the ball's up
                    // axis.
                    pitchMovement = _baseball.PitchVelocity * dropPitchCoef * deltaTime + lateralChange * _baseball.PitchRight;

                    float downwardAcceleration = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.DropPitchDownwardAcceleration * deltaTime;
                    float downwardChange = (_lastDownwardSpeed + 0.5f * downwardAcceleration) * deltaTime;

                    _lastDownwardSpeed += downwardAcceleration;

                    pitchMovement += downwardChange * _baseball.transform.up;
                }
            }
            Vector3 previousPosition = _baseball.GetPosition();
            Vector3 nextPosition = previousPosition + pitchMovement;

            // On ground contact the sound volume grows with the square of downward speed (times
            // 0.01), the downward speed flips and shrinks by the restitution coefficient, and
            // height is clamped to zero.
            if (nextPosition.y <= 0)
            {
                _baseball.PlayBounceFX();
                ManagerSingleton<AudioScripts>.Instance.GameplayBallBounceGround.Play(_lastDownwardSpeed * _lastDownwardSpeed * 0.01f);
                _lastDownwardSpeed = -_lastDownwardSpeed * ManagerSingleton<PitchCalculator>.Instance.PitchConstants.DropPitchRestitutionCoeficient;
                nextPosition.y = 0.0f;
            }

            _baseball.SetPosition(nextPosition);

            // Passing both endpoints lets the strike-zone check cover the whole step, not just the
            // end point.
            _baseball.CheckStrikeZoneCollision(previousPosition, nextPosition);

            HandleHitByPitch(pitchMovement.normalized, previousPosition);

            return base.Execute();
        }

        public override void Out()
        {
            base.Out();
            if (_baseball != null && _baseball.WobbleEffect != null)
            {
                _baseball.WobbleEffect.Stop();
            }

            if (_ballController != null)
            {
                _ballController.Dispose();
            }

            _ballController = null;

            _batter = null;
            _baseball = null;
        }

        /// <summary>
        /// 0.1 s before predicted contact, the window in which HandleHitByPitch starts probing.
        /// </summary>
        static readonly float kContactCheckDelay = Mathf.Max(0.10f, 0.10f);

        /// <summary>
        /// Runs at most once per pitch outside batting practice. The time to the batter is the
        /// offset projected on the pitch velocity divided by speed, negated when the batter is
        /// behind the ball; e.g. 3 m at 30 m/s gives 0.1 s, which starts the probe. A 10 m ray
        /// along the step direction first looks for a HitByPitch collider, scheduling the hit at
        /// the predicted time, then for an AvoidPitch collider, choosing a dodge side from the
        /// cross-product sign, mirrored for left-handed batters.
        /// </summary>
        void HandleHitByPitch(Vector3 ballDirection, Vector3 ballPreviousPosition)
        {
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice || _batter == null) { return; }

            if (_hitByPitchTested == false)
            {
                Vector3 batterPosition = _batter.GetPosition();
                Vector3 ballPosition = _baseball.GetPosition();
                Vector3 toBatter = batterPosition - ballPosition;
                Vector2 toBatterXZ = toBatter.ToVector2XZ();

                Vector3 velocity = _baseball.PitchVelocity;
                bool isTowardsBatter = Vector2.Dot(toBatterXZ, velocity.ToVector2XZ()) > 0;

                float pitchingTimeDistance = Vector3.Project(toBatter, velocity).magnitude / velocity.magnitude;
                if (isTowardsBatter == false)
                {
                    pitchingTimeDistance *= -1.0f;
                }

                if (pitchingTimeDistance <= kContactCheckDelay)
                {
                    Ray hbpRay = new Ray(ballPreviousPosition, ballDirection);
                    RaycastHit hbpRayHit;
                    if (Physics.Raycast(hbpRay, out hbpRayHit, 10.0f, 1 << LayerMask.NameToLayer("HitByPitch")))
                    {
                        _batter.HitByPitch(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + pitchingTimeDistance);
                    }
                    else if (Physics.Raycast(hbpRay, out hbpRayHit, 10.0f, 1 << LayerMask.NameToLayer("AvoidPitch")))
                    {
                        Vector2 hitPointToBallXZ = (hbpRayHit.point - ballPosition).ToVector2XZ();

                        bool moveToRight = toBatterXZ.Cross(hitPointToBallXZ) < 0;

                        if (_batter.BattingRighHanded == false)
                        {
                            moveToRight = !moveToRight;
                        }

                        Runner.eAvoidPitchType moveDir = moveToRight ? Runner.eAvoidPitchType.Behind : Runner.eAvoidPitchType.Front;

                        _batter.AvoidPitch(pitchingTimeDistance, moveDir);
                    }

                    // Set whether or not either ray hit, so the batter gets only one check per
                    // pitch.
                    _hitByPitchTested = true;
                }
            }
        }

        private float _ballTimeDropCounter;

        private BallController _ballController;

        private Baseball _baseball;

        private Runner _batter;
        private float _lastLateralSpeed;
        private float _lastDownwardSpeed;
        private bool _hitByPitchTested;
    }
}
