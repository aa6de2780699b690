/*
 * Builds the full path of one launched ball as an ordered list of timed segments, then answers
 * time-based queries against that list. The constructor scales the launch and fills a
 * TrajectoryCalculationContext. ComputeBounce then walks that shared context through up to
 * BounceCount ballistic arcs (CreateSubTrajectory), an optional rolling phase
 * (CreateRollingTrajectory), and a final resting segment with an infinite end time. Each step
 * reads the context's start time, position and velocity and writes back the values for the next
 * step, so the steps must run in that order. Fence crossings found along the way go into
 * _fenceEvents, which the fence and outside properties read.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Math.Float;
using System.Linq;


namespace Game
{
    public class BaseballTrajectory
    {

        /// <summary>
        /// Builds the whole path eagerly. The constructor sets the fields that ComputeBounce reads,
        /// creates the context, and runs ComputeBounce last, so every property and query below
        /// works on a finished list.
        /// </summary>
        public BaseballTrajectory(Vector3 startPosition, Vector3 startVelocity, float startTime, float gravity, BallConstants ballConstants, 
            bool useSlowdownFactor,
            bool slowDownBeforeFence,
            Vector2? travelLimit,
            float maxBounceHeight,
            bool constrainedToField,
            Vector3 offsetVelocity = default(Vector3),
            bool useThrowBallPhysic = true)
        {
            limit = travelLimit;
            _maxBounceHeight = maxBounceHeight;
            BallConstants = ballConstants;

            _constrainedToField = constrainedToField;

            _startTime = startTime;

            // Multiplying velocity by a factor k and gravity by k squared keeps the same spatial
            // arc but stretches its timing by 1/k. With k = 0.5 the speed halves, gravity
            // quarters, and the ball reaches each point twice as late.
            float seedSlowDownFactor = useSlowdownFactor ? ballConstants.HitSpeedFactor : 1.0f;
            float seedSlowDownFactor2 = seedSlowDownFactor * seedSlowDownFactor;

            BallPhysicsContext ballPhysicsContextParam = null;
            // Thrown balls use ThrownBallPhysicsContext, and other balls use the general
            // BallPhysicsContext. This context supplies the surface detection distance, the roll
            // limits and the per-surface restitution values used below.
            if (useThrowBallPhysic)
            {
                ballPhysicsContextParam = ManagerSingleton<BallGameModel>.Instance.ThrownBallPhysicsContext;
            }
            else
            {
                ballPhysicsContextParam = ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext;
            }

            // Horizontal restitution starts at 1 unless slowDownBeforeFence is set.
            // ApplyRestitution may later overwrite both restitution values from the surface it
            // finds under the ball.
            var context = new TrajectoryCalculationContext(startPosition,
                                                           startVelocity * seedSlowDownFactor,
                                                           startTime,
                                                           gravity * seedSlowDownFactor2,
                                                           slowDownBeforeFence ? BallConstants.HRestitution : 1.0f,
                                                           BallConstants.VRestitution, 
                                                           BallConstants.RollDeceleration,
                                                           ballPhysicsContextParam, offsetVelocity, false);

            // Read before ComputeBounce, because ComputeBounce keeps changing the context's
            // velocity as it builds segments.
            _startHorizontalVelocity = context.StartHorizontalVelocity;

            ComputeBounce(context);
        }

        public List<BaseballSubTrajectory> SubTrajectory
        {
            get
            {
                return _subTrajectories;
            }
        }

        /// <summary>
        /// Returns -1 for an empty list. After construction the list always holds at least the
        /// final resting segment, so the result is then at least 0.
        /// </summary>
        public int LastTrajectoryIndex
        {
            get
            {
                int count = SubTrajectory.Count;
                if (count > 0)
                {
                    return count - 1;
                }
                return -1;
            }
        }



        public int FenceEventCount
        {
            get
            {
                return _fenceEvents.Count;
            }
        }

        /// <summary>
        /// Events are appended in the order segments are built, so index 0 is the first recorded
        /// crossing; null when there is none.
        /// </summary>
        public FenceEvent FirstFenceEvent
        {
            get
            {
                FenceEvent firstEvent = null;
                if (_fenceEvents.Count >= 1)
                {
                    firstEvent = _fenceEvents[0];
                }
                return firstEvent;
            }
        }

        public FenceEvent LastFenceEvent
        {
            get
            {
                FenceEvent lastEvent = null;
                if (_fenceEvents.Count >= 1)
                {
                    lastEvent = _fenceEvents[_fenceEvents.Count-1];
                }
                return lastEvent;
            }
        }


        /// <summary>
        /// The last segment is the resting point, whose EndTime is positive infinity, so this
        /// normally returns its StartTime, the moment the ball comes to rest. Indexing with Count -
        /// 1 throws on an empty list, which cannot occur after construction.
        /// </summary>
        public float EndTime
        {
            get
            {
                 var lastTrajectoryIdx = _subTrajectories.Count;
                 var lastTraj = _subTrajectories[lastTrajectoryIdx - 1];

                 if (lastTraj.EndTime < float.PositiveInfinity)
                     return lastTraj.EndTime;

                 return lastTraj.StartTime;
            }
        }


        /// <summary>
        /// Starts from 0, so the result is never negative even if no segment rises above ground
        /// level.
        /// </summary>
        public float GetMaxHeight()
        {
            float maxHeight = 0.0f;
            foreach(BaseballSubTrajectory subtraj in _subTrajectories)
            {
                float h = subtraj.GetMaxHeight();
                if (maxHeight < h)
                {
                    maxHeight = h;
                }
            }
            return maxHeight;
        }
        public Vector3 GetStartPosition()
        {
            var trajectory = _subTrajectories.First();
            return trajectory.StartPosition;
        }

        /// <summary>
        /// After construction the last entry is the resting point segment, evaluated at its
        /// infinite EndTime.
        /// </summary>
        public Vector3 GetEndPosition()
        {
            var trajectory = _subTrajectories.Last();
            return trajectory.GetPosition(trajectory.EndTime);
        }

        public float FirstFenceTime
        {
            get
            {
                // Positive infinity when no crossing was recorded, so a comparison with any finite
                // bounce time favours the bounce.
                float firstEvent = float.PositiveInfinity;
                if (FirstFenceEvent != null)
                {
                    firstEvent = FirstFenceEvent.Time;
                }
                return firstEvent;
            }
        }

        /// <summary>
        /// True when the last recorded crossing has a finite time before the ball stops and did not
        /// collide with the fence, i.e. the final crossing was a pass rather than a rebound.
        /// </summary>
        public bool TerminateOutside
        {
            get
            {
                bool terminateOutside = false;
                if ((LastFenceEvent != null) &&
                    (LastFenceEvent.Time != float.PositiveInfinity) &&
                    (LastFenceEvent.Time < EndTime))
                {
                    terminateOutside = !LastFenceEvent.Collide;
                }
                return terminateOutside;
            }
        }

        /// <summary>
        /// Positive infinity unless TerminateOutside holds, in which case it is the time of that
        /// last crossing.
        /// </summary>
        public float OutsideTime
        {
            get
            {
                float outsideTime = float.PositiveInfinity;
                if (TerminateOutside)
                {
                    outsideTime = LastFenceEvent.Time;
                }
                return outsideTime;
            }
        }

        /// <summary>
        /// Returns null for any index outside 0 to FenceEventCount - 1 instead of throwing.
        /// </summary>
        public FenceEvent GetFenceEvent(int index)
        {
            FenceEvent fe = null;
            if ((index >= 0) && (index < _fenceEvents.Count))
            {
                fe = _fenceEvents[index];
            }
            return fe;
        }

        public float StartTime
        {
            get
            {
                return _startTime;
            }
        }

        public Vector2 StartHorizontalVelocity
        {
            get
            {
                return _startHorizontalVelocity;
            }
        }

        /// <summary>
        /// True when there is no crossing, when the first crossing is a rebound, or when the first
        /// landing comes at or before that crossing. For example, a first landing at 1.8 and a
        /// first non-colliding crossing at 2.1 gives true.
        /// </summary>
        public bool BounceInside
        {
            get
            {
                return (FirstFenceEvent == null) ||
                        FirstFenceEvent.Collide ||
                        (FirstBounceTime <= FirstFenceTime);
            }
        }


        private BallConstants BallConstants { get; set; }


        /// <summary>
        /// The limit is passed when the path start and the given point, both on the ground (x, z),
        /// lie on opposite sides of the limit point. That makes the dot product of their offsets
        /// from it negative; touching gives 0 and is not a pass.
        /// </summary>
        private bool PassedLimit(Vector2 subStartPos)
        {
            if (limit == null)
            {
                return false;
            }

            // GetStartPosition reads the first segment, so this only works after ComputeBounce has
            // added one, which it does before each call.
            Vector2 startPos = GetStartPosition().ToVector2XZ();
            Vector2 startPosFromLimit = startPos - limit.Value;
            Vector2 subStartPosFromLimit = subStartPos - limit.Value;

            if(Vector2.Dot(startPosFromLimit, subStartPosFromLimit) < 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Each pass of the loop adds one ballistic arc and moves the context to the arc's end.
        /// When speed is at or below 0.01, a pass adds nothing. Because the velocity then no longer
        /// changes, the remaining passes also add nothing.
        /// </summary>
        private void ComputeBounce(TrajectoryCalculationContext context)
        {
            bool passedLimit = false;
            bool creationOfRollingTrajectory = false;

            for (int i = 0; (i < BallConstants.BounceCount) && (!creationOfRollingTrajectory); i++)
            {
                if (context.StartVelocity.sqrMagnitude > kSpeedEpsilon * kSpeedEpsilon)
                {
                    // Index 0 is the launch itself, so only rebounds are clamped, and only when a
                    // finite maximum bounce height was given.
                    if(_maxBounceHeight != float.PositiveInfinity && i > 0)
                    {
                       context.StartVelocity = BallisticTrajectory.LimitToMaximumHeight(context.StartPosition, context.StartVelocity, context.Gravity, _maxBounceHeight);
                    }


                    BaseballSubTrajectory subTrajectory;
                    // Only the first arc of a hit ball uses the dynamic ballistic model with the
                    // offset velocity. Later arcs, and every arc of a ball that is not hit, use
                    // the plain ballistic model.
                    creationOfRollingTrajectory = CreateSubTrajectory(context, out subTrajectory, _constrainedToField, (i == 0) && IsEnabledForHit());
                    _subTrajectories.Add(subTrajectory);


                    // Tested on the arc's end point, which CreateSubTrajectory has just written
                    // into the context. Once the path crosses the limit, no further arcs and no
                    // rolling are added.
                    passedLimit = PassedLimit(context.StartPosition.ToVector2XZ());
                    if (creationOfRollingTrajectory || passedLimit)
                    {
                        break;
                    }
                }
            }

            // A true return from CreateSubTrajectory, or passing the limit, also skips the rolling
            // phase, so the path goes straight to the resting segment.
            if (!creationOfRollingTrajectory && !passedLimit)
            {
                CreateRollingTrajectory(context);
            }

            // Appended in every case. This resting segment with an infinite end lets any later
            // time resolve to a segment, and its StartTime becomes EndTime.
            BaseballSubTrajectory endTimeTraj = new BaseballSubTrajectory(context.StartTime, new PointTrajectory(context.StartPosition));
            endTimeTraj.EndTime = float.PositiveInfinity;
            _subTrajectories.Add(endTimeTraj);
        }

        /// <summary>
        /// Half of this value, 0.25, is how far the fence ray starts back from the crossing point.
        /// </summary>
        public static readonly float kFenceHitprecision = 0.5f;
        /// <summary>
        /// Confirms a crossing reported by the fence system against the physics scene. The ray
        /// starts 0.25 behind the crossing point along the fence normal and runs 2 units along the
        /// negated normal. It only hits colliders on the Fence layer, and a miss leaves the
        /// crossing recorded as non-colliding.
        /// </summary>
        private bool FenceHitTest(Vector3 ballPosition, Vector3 normal)
        {
            Vector3 normTowardsField = -normal.normalized;
            Vector3 beginRayOffset = normTowardsField * (kFenceHitprecision / 2f);
            Vector3 start = ballPosition - beginRayOffset;
            RaycastHit h;
            //https://docs.unity3d.com/ScriptReference/Physics.Raycast.html
            // LayerMasks are a 32 bit mask of a layer name in PhysX, therefore it must be cast as such in order to have a proper 1 to 1 mapping in Unity
            bool col = Physics.Raycast(new Ray(start, normTowardsField), out h, 2.0f, (1 << LayerMask.NameToLayer("Fence")));
            return col;
        }

        /// <summary>
        /// Builds one ballistic arc from the context and ends it at the ground or at a fence, then
        /// writes the next start time, position and velocity back into the context. It returns true
        /// only when the arc clears a fence while restrainToField is false; ComputeBounce then
        /// stops adding arcs and skips rolling.
        /// </summary>
        private bool CreateSubTrajectory(TrajectoryCalculationContext context, out BaseballSubTrajectory subTrajectory, bool restrainToField, bool useDynamicTraj)
        {
            bool creationOfRollingTrajectory = false;

            // Solve ballistic trajectory.
            ITrajectory trajectory;
            if (useDynamicTraj)
            {
                trajectory = new DynamicBallisitcTrajectory(context.StartPosition, context.StartVelocity, context.Gravity, context.OffsetVelocity);
            }
            else
            {
                trajectory = new BallisticTrajectory(context.StartPosition, context.StartVelocity, context.Gravity);
            }
            
            float endTimeTraj, firstSolution;
            // Solved for height 0; firstSolution is treated below as the arc's local landing time.
            uint solutionCount = trajectory.Solve(0.0f, out endTimeTraj, out firstSolution);

            subTrajectory = new BaseballSubTrajectory(context.StartTime, trajectory);

            // Converts local time to global time. For example, an arc starting at 2.0 that lands
            // 1.5 later ends at 3.5.
            float subTrajEndTime = context.StartTime + firstSolution;
            //check collide for ball thrown
            Vector2 endPos = (trajectory.GetPosition(firstSolution)).ToVector2XZ();

            // Tests the ground line from the arc's start to its landing point. This sets or clears
            // context.FenceEvent for the branches below.
            CreateFenceEvent(context, endPos, subTrajEndTime, trajectory, false);


            if (context.FenceValid)
            {
                if (context.FenceEvent.Collide)
                {
                    // The arc stops at the fence, and the restart point is moved 0.01 along the
                    // fence normal so that the next arc starts just off the fence.
                    Vector3 collidePos = trajectory.GetPosition(context.FenceEvent.LocalTime);
                    subTrajEndTime = context.FenceTime;
                    subTrajectory.EndTime = subTrajEndTime;
                 
                    context.StartPosition = collidePos + context.FenceEvent.Normal * 0.01f;
                    // Must come after EndTime is set, because the reflection reads the velocity at
                    // the arc's end time.
                    context.StartVelocity = ReflectVelocityOnFence(context, subTrajectory);
                }
                else
                {
                    //Get position at first solution
                    float timeOfBounce = firstSolution;
                    Vector3 endPosition = trajectory.GetPosition(timeOfBounce);
                    // When restrained, the bounce is pulled back to 0.1 before the fence crossing.
                    // With StartTime 2, firstSolution 3 and FenceTime 4.5, subTrajEndTime is 5 and
                    // timeOfBounce is 3 - 0.5 - 0.1 = 2.4 local, which is 4.4 global. The arc is
                    // then replaced by one from the same start that lands on that ground point,
                    // keeping the launch's horizontal velocity.
                    if (restrainToField)
                    {
                        // Adjust the time of the trajectory to match the first bounce detection system time
                        timeOfBounce = firstSolution - (subTrajEndTime - context.FenceTime) - 0.1f;
                        endPosition = trajectory.GetPosition(timeOfBounce);
                        // Make sure the ball will land at the same ground location on floor
                        endPosition.y = 0.0f;
                        Vector3 velocity = BallisticTrajectory.GetLaunchVelocity(context.StartPosition, endPosition, context.StartVelocity.ToVector2XZ(), Physics.gravity.y);
                        var newTrajectory = new BallisticTrajectory(context.StartPosition, velocity, context.Gravity);
                        subTrajectory = new BaseballSubTrajectory(context.StartTime, newTrajectory);
                        subTrajEndTime = context.StartTime + timeOfBounce;

                    }
                    subTrajectory.EndTime = subTrajEndTime;

                    context.StartPosition = endPosition;

                    // The next velocity comes from the original arc at the bounce time. Reflecting
                    // about up flips only the vertical component before restitution is applied.
                    context.StartVelocity = ApplyRestitution(context, Vector3.Reflect(trajectory.GetTangentialVelocity(timeOfBounce), Vector3.up));
                    
                    //restrain bounce : indies inside
                    //no restrain bounce : indies outside

                    creationOfRollingTrajectory = !restrainToField;
                }
            }
            else
            {
                // No recorded crossing before landing, so the arc simply ends on the ground.
                subTrajectory.EndTime = subTrajEndTime;

                context.StartPosition = trajectory.GetPosition(firstSolution);

                Vector3 velocityAtReflexionTime;
                // The dynamic model supplies its instantaneous velocity, and the plain ballistic
                // model its tangential velocity.
                if (trajectory is DynamicBallisitcTrajectory)
                {
                    velocityAtReflexionTime = (trajectory as DynamicBallisitcTrajectory).GetInstantaneousVelocity(firstSolution);
                }
                else
                {
                    velocityAtReflexionTime = trajectory.GetTangentialVelocity(firstSolution);
                }

                // Reflecting about up negates only y; for example, a landing velocity of (4, -6,
                // 2) becomes (4, 6, 2) before restitution.
                float vVelocity = Vector3.Reflect(velocityAtReflexionTime, Vector3.up).y;
                Vector2 hVelocity = new Vector2(velocityAtReflexionTime.x, velocityAtReflexionTime.z);
                Vector3 velocity = hVelocity.ToVector3XZ().WithY(vVelocity);
                
                context.StartVelocity = ApplyRestitution(context, velocity);
            }

            // Every branch ends by moving the context's start time to this arc's end, which keeps
            // consecutive segments contiguous in time.
            context.StartTime = subTrajEndTime;
            return creationOfRollingTrajectory;
        }

        /// <summary>
        /// Mirrors the velocity at the segment's end about the fence normal and scales it by
        /// FenceRestitution. FenceRestitution is always read from the general BallPhysicsContext,
        /// whichever context the trajectory uses. For example, (10, 0, 0) against normal (-1, 0, 0)
        /// with restitution 0.5 gives (-5, 0, 0).
        /// </summary>
        private Vector3 ReflectVelocityOnFence (TrajectoryCalculationContext context, BaseballSubTrajectory subTrajectory)
        {
            return Vector3.Reflect(subTrajectory.GetTangentialVelocity(subTrajectory.EndTime), context.FenceEvent.Normal) * ManagerSingleton<BallGameModel>.Instance.BallPhysicsContext.FenceRestitution;
        }


        /// <summary>
        /// Scales horizontal speed by HRestitution and vertical speed by VRestitution. When the
        /// downward cast finds a surface, both values are first replaced from its tag and stay in
        /// the context for later bounces; without a hit, the previous values are reused. For
        /// example, (4, 6, 2) with H 0.8 and V 0.5 gives (3.2, 3, 1.6).
        /// </summary>
        private Vector3 ApplyRestitution(TrajectoryCalculationContext context, Vector3 velocity)
        {
            RaycastHit hit;
            bool castSucceded = CastSurfaceBelowBall(context.ballPhysicContext, context.StartPosition, out hit);

            if (castSucceded)
            {
                context.VRestitution = GetVRestitutionByTag(context, hit.collider.tag);
                context.HRestitution = GetHRestitutionByTag(context, hit.collider.tag);
            }

            Vector2 hspeed = velocity.ToVector2XZ() * context.HRestitution;
            float vspeed = velocity.y * context.VRestitution;

            return new Vector3(hspeed.x, vspeed, hspeed.y);
        }

        private float ComputeTravelTime(float distance, float speed, float acceleration)
        {
            float time = float.PositiveInfinity;

            if (acceleration != 0.0f)
            {
                // Solve the equation of motion to find the duration quickly.
                float t1, t2;
                QuadraticEquation quadraticEquation = new QuadraticEquation((acceleration / 2.0f), speed, 0);
                uint count = quadraticEquation.Solve(distance, out t1, out t2);
                if (count > 0)
                {
                    time = t1;
                }
            }
            else
            {
                if (speed > 0.0f)
                {
                    time = distance / speed;
                }
                else if(distance == 0.0f)
                {
                    time = 0.0f;
                }
            }

            return time;
        }

        /// <summary>
        /// The ray starts half the detection distance above the point and is that distance long, so
        /// it spans from half above to half below. With a distance of 1 and y = 0, it covers y from
        /// 0.5 down to -0.5. No layer mask is given, so any collider counts.
        /// </summary>
        private bool CastSurfaceBelowBall(BallPhysicsContext physicContext, Vector3 startPosition, out RaycastHit hit)
        {
            Vector3 startPositionShifted = new Vector3(startPosition.x, (startPosition.y + 0.5f * physicContext.SurfaceDetectionDistance), startPosition.z);
            bool castSucceded = Physics.Raycast(new Ray(startPositionShifted, Vector3.down), out hit, physicContext.SurfaceDetectionDistance);
            return castSucceded;
        }

        /// <summary>
        /// Rolls in segments, calling itself again on the shared context. A roll faster than the
        /// bare-hand catch limit is split where it slows to that limit, and a roll already within
        /// the limit runs until MinRollVelocity. For example, with speed 12, limit 5 and minimum
        /// 0.5 there is one segment from 12 to 5 and another from 5 to 0.5. Below MinRollVelocity
        /// nothing is added.
        /// </summary>
        private void CreateRollingTrajectory(TrajectoryCalculationContext context)
        {
            // Only the horizontal part rolls, and any vertical speed left in the context is
            // dropped here.
            Vector3 horizontalVelocity = context.StartVelocity.WithY(0.0f);
            float initialSpeed = horizontalVelocity.magnitude;

            if (initialSpeed >= context.ballPhysicContext.MinRollVelocity)
            {
                bool hasEnteredHandBareCatchInRange = false;
                float catchVelocity = ManagerSingleton<BallGameModel>.Instance.FielderConstants.BareHandedCatchMaxBallVelocity;
                if (FloatExt.AreLessThanOrEqual(initialSpeed, catchVelocity, kSpeedEpsilon))
                {
                    hasEnteredHandBareCatchInRange = true;
                }

                horizontalVelocity = horizontalVelocity.normalized * initialSpeed;
                context.StartVelocity = horizontalVelocity;

                RollingTrajectory rollTrajectory = new RollingTrajectory(context.StartPosition,
                                                                         context.StartVelocity,
                                                                         context.RollDeceleration,
                                                                         hasEnteredHandBareCatchInRange);

                // Rolling trajectory creation helper class (history support)
                BaseballSubTrajectory subTraj = new BaseballSubTrajectory(context.StartTime, rollTrajectory);

                // endTime is local to this segment; adding context.StartTime makes it global.
                float endTime = 0.0f;
                if (hasEnteredHandBareCatchInRange)
                {
                    endTime = rollTrajectory.GetTimeAtSpeed(context.ballPhysicContext.MinRollVelocity);
                }
                else
                {
                    endTime = rollTrajectory.GetTimeAtSpeed(catchVelocity);
                }
                // Update the subtrajectory end time.

                subTraj.EndTime = context.StartTime + endTime;

                float fenceEndTime;
                // Because rolling is true, any crossing reported within the segment counts as a
                // collision without the raycast test. fenceEndTime is global and equals the
                // segment end when nothing is hit, so the strict comparison below holds only for
                // an earlier collision.
                DetectFenceCollisionAndGetNewEndtime(context, endTime, rollTrajectory, true, out fenceEndTime);
                //If we've hit a fence and the time of the end point was change by the fence systems
                if (fenceEndTime < subTraj.EndTime)
                {
                    subTraj.EndTime = fenceEndTime;
                    // The segment is cut and added before SetContextOnFenceCollision reads its end
                    // position and velocity from it.
                    _subTrajectories.Add(subTraj);
                    SetContextOnFenceCollision(context, subTraj);
                    CreateRollingTrajectory(context);
                }
                // If Trajectoire is still longer than catchZone, go further with new context
                else if (!hasEnteredHandBareCatchInRange)
                {
                    _subTrajectories.Add(subTraj);
                    // The next call starts at the speed reached at the catch limit, so it normally
                    // takes the in-range branch.
                    SetContextOnEnterBarehandCatchTraj(context, subTraj);
                    CreateRollingTrajectory(context);
                }
                else
                {
                    _subTrajectories.Add(subTraj);
                    // Last roll. The context now holds where and when the ball stops, and the
                    // resting segment that follows is placed there.
                    context.StartTime = subTraj.EndTime;
                    context.StartPosition = subTraj.GetPosition(subTraj.EndTime);
                }


            }
        }

        private float GetRollDecelerationByMaterial(TrajectoryCalculationContext context, string surfaceTag)
        {
            float rollDeceleration = context.RollDeceleration;

            switch (surfaceTag)
            {
                case "FieldDirt":
                    {
                        rollDeceleration = context.ballPhysicContext.DirtRollDeceleration;
                        break;
                    }
                case "FieldGrass":
                    {
                        rollDeceleration = context.ballPhysicContext.GrassRollDeceleration;
                        break;
                    }
                case "FieldRedSlag":
                    {
                        rollDeceleration = context.ballPhysicContext.GrassRollDeceleration;
                        break;
                    }
                default:
                    {
                        rollDeceleration = context.RollDeceleration;
                        break;
                    }
            }

            return rollDeceleration;
        }

        private SurfaceType GetContactSurfaceByTag(string surfaceTag)
        {
            SurfaceType type = SurfaceType.None;

            switch (surfaceTag)
            {
                case "FieldDirt":
                    {
                        type = SurfaceType.Dirt;
                        break;
                    }
                case "FieldGrass":
                    {
                        type = SurfaceType.Grass;
                        break;
                    }
                case "FieldRedSlag":
                    {
                        type = SurfaceType.Redslag;
                        break;
                    }
                default:
                    {
                        type = SurfaceType.None;
                        break;
                    }
            }
            return type;

        }

        /// <summary>
        /// Maps a surface tag to a vertical restitution from the physics context. FieldRedSlag
        /// shares the dirt value, and any other tag keeps the context's current value.
        /// </summary>
        private float GetVRestitutionByTag(TrajectoryCalculationContext context, string surfaceTag)
        {
            float vRestituion = context.VRestitution;
            switch (surfaceTag)
            {
                case "FieldDirt":
                    {
                        vRestituion = context.ballPhysicContext.DirtVRestitution;
                        break;
                    }
                case "FieldGrass":
                    {
                        vRestituion = context.ballPhysicContext.GrassVRestitution;
                        break;
                    }
                case "FieldRedSlag":
                    {
                        vRestituion = context.ballPhysicContext.DirtVRestitution;
                        break;
                    }
                default:
                    {
                        vRestituion = context.VRestitution;
                        break;
                    }
            }
            return vRestituion;
        }

        /// <summary>
        /// Same tag mapping as for vertical restitution, returning the horizontal dirt or grass
        /// value, or the current value for other tags.
        /// </summary>
        private float GetHRestitutionByTag(TrajectoryCalculationContext context, string surfaceTag)
        {
            float hRestitution = context.HRestitution;
            switch (surfaceTag)
            {
                case "FieldDirt":
                    {
                        hRestitution = context.ballPhysicContext.DirtHRestitution;
                        break;
                    }
                case "FieldGrass":
                    {
                        hRestitution = context.ballPhysicContext.GrassHRestitution;
                        break;
                    }
                case "FieldRedSlag":
                    {
                        hRestitution = context.ballPhysicContext.DirtHRestitution;
                        break;
                    }
                default:
                    {
                        hRestitution = context.HRestitution;
                        break;
                    }
            }
            return hRestitution;
        }

        /// <summary>
        /// Reads the game model's current ball, so the result reflects that ball's state when the
        /// path is built, not the constructor's inputs.
        /// </summary>
        private bool IsEnabledForHit()
        {
            if (ManagerSingleton<BallGameModel>.Instance.Baseball.IsHit)
                return true;

            return false;
        }

        /// <summary>
        /// Asks the fence collision system whether the ground line from the context's start to
        /// endPos crosses a fence within the segment's duration. A crossing counts only if its
        /// global time is at most endTime plus 0.001. It is recorded as a collision when rolling is
        /// true or the raycast finds a fence collider, and otherwise as a non-colliding crossing.
        /// </summary>
        private void CreateFenceEvent(TrajectoryCalculationContext context, Vector2 endPos, float endTime, ITrajectory trajectory, bool rolling)
        {
            // Cleared first, so an event from an earlier segment never reaches the caller's
            // checks.
            context.FenceEvent = null;
            Vector2 startGroundPos = context.StartPositionGround.ToVector2XZ();

            LineSegment crossingFence;
            TimeNormalCollision collision = ManagerSingleton<BallGameModel>.Instance.fenceCollisionSystem.CrossTheFence(startGroundPos, endPos, endTime - context.StartTime, trajectory, context.TrajectoryForThrow, out crossingFence);

            if (collision != null)
            {
                FenceEvent newFenceEvent = null;

                float crossingHeight = collision.Height;
                float crossingTime = collision.Time;
                // crossingTime is local to the trajectory; a segment starting at 2.0 that crosses
                // after 0.7 gives a global time of 2.7.
                float globalTime = context.StartTime + crossingTime;
                LineSegment fenceCollisionSegment = collision.CollidingEdge;
                Vector3 normalVector = collision.Normal.ToVector3XZ().normalized;
                Vector3 localCrossingPos = trajectory.GetPosition(crossingTime);

                newFenceEvent = new FenceEvent(globalTime, normalVector, crossingTime, crossingHeight, localCrossingPos, fenceCollisionSegment);
                newFenceEvent.ClosestSegmentCrossingTheFence = crossingFence;

                if (newFenceEvent.Time <= (endTime + 0.001f))
                {
                    if (rolling || FenceHitTest(localCrossingPos, normalVector))
                    {
                        newFenceEvent.Collide = true;
                        _fenceEvents.Add(newFenceEvent);
                        context.FenceEvent = newFenceEvent;
                        return;
                    }
                }

                // Reached when the crossing is in time but the raycast missed, or when the
                // crossing is too late; only the first case is recorded.
                if (newFenceEvent.Time <= (endTime + 0.001f))
                {
                    _fenceEvents.Add(newFenceEvent);
                    context.FenceEvent = newFenceEvent;
                }
            }
        }

        private bool IsOutsideAtTime(float time)
        {
            return time >= OutsideTime;
        }

        private static float ClampToTrajectory(float firstZoneEndTime, BaseballSubTrajectory timedTrajectory)
        {
            return Mathf.Clamp(firstZoneEndTime, timedTrajectory.StartTime, timedTrajectory.EndTime);
        }


        /// <summary>
        /// Asks one segment for its height over a ground point. The index must be valid for
        /// SubTrajectory.
        /// </summary>
        public float GetPositiontAtPosXZ(int trajIndex, Vector2 groundPos)
        {
            float height = 0.0f;
            BaseballSubTrajectory traj = SubTrajectory[trajIndex];
            traj.trajectory.GetPositiontHeightAtXZ(groundPos, out height);
            return height;
        }


        // time is global
        public Vector3 GetPosition(float time)
        {
            // Uses the first segment whose range contains the time. Consecutive segments share
            // boundary times, so a bounce instant resolves to the earlier segment. A time before
            // StartTime matches nothing and returns the end position.
            BaseballSubTrajectory subTraj = GetSubTrajectory(time);
            if (subTraj != null)
            {
                return subTraj.GetPosition(Mathf.Min(time, subTraj.EndTime));
            }

            return GetEndPosition();
        }

        public float GetNextBounceTime(float time)
        {
            // Returns the end of the segment holding the time, which is positive infinity inside
            // the final resting segment. The time must be at or after StartTime so that a segment
            // matches.
            BaseballSubTrajectory subTraj = GetSubTrajectory(time);
            return subTraj.EndTime;
        }

        public float GetBounceHeight(float time)
        {
            BaseballSubTrajectory subTraj = GetSubTrajectory(time);
            // Peak of the segment holding the time, not of the whole path.
            float maxHeight = subTraj.GetMaxHeight();
            return maxHeight;
        }

        // time is global
        public Vector3 GetTangentialVelocity(float time)
        {
            BaseballSubTrajectory subTraj = GetSubTrajectory(time);
            return subTraj.GetTangentialVelocity(Mathf.Min(time, subTraj.EndTime));
        }

        // time is global
        public int GetSubTrajectoryIndex(float time)
        {
            // Linear scan returning the first match, with the same boundary rule as
            // GetSubTrajectory; -1 when no segment contains the time.
            if (_subTrajectories.Count > 0)
            {
                for (int i = 0; i < _subTrajectories.Count; i++)
                {
                    if ((time >= _subTrajectories[i].StartTime) && (time <= _subTrajectories[i].EndTime))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        // time is global
        public BaseballSubTrajectory GetSubTrajectory(float time)
        {
            if (_subTrajectories.Count > 0)
            {
                for (int i = 0; i < _subTrajectories.Count; i++)
                {
                    if ((time >= _subTrajectories[i].StartTime) && (time <= _subTrajectories[i].EndTime))
                    {
                        return _subTrajectories[i];
                    }
                }
            }
            return null;
        }

        public float FirstBounceTime
        {
            get
            {
                // End of the first segment, which is the first landing or a fence rebound;
                // infinity only for an empty list.
                float firstTime = float.PositiveInfinity;
                if (_subTrajectories.Count > 0)
                {
                    firstTime = _subTrajectories[0].EndTime;
                }
                return firstTime;
            }
        }

        /// <summary>
        /// Scans the segments that end after minTime and returns the first solution later than
        /// minTime, trying each segment's first solution before its second. For example, with
        /// minTime 1.0 and solutions 0.8 and 1.4 it returns 1.4. It returns false with 0 when
        /// nothing qualifies.
        /// </summary>
        public bool Solve(Vector2 center, float radius, float minTime, out float solution)
        {
            foreach (BaseballSubTrajectory a in _subTrajectories)
            {
                if (a.EndTime > minTime)
                {
                    // Numeric Precision is risky in the subtrajectory, we should return the smallest solution instead
                    float solution1, solution2;
                    float count = a.Solve(center, radius, out solution1, out solution2);
                    if (count > 0 && solution1 > minTime)
                    {
                        solution = solution1;
                        return true;
                    }
                    else if (count > 1 && solution2 > minTime)
                    {
                        solution = solution2;
                        return true;
                    }
                }
            }

            solution = 0.0f;
            return false;
        }

        /// <summary>
        /// Walks the segments, asking each one for the distance left after subtracting the straight
        /// horizontal spans of the earlier ones. For example, for 30 with a first span of 20, the
        /// second segment is asked for 10. When no segment solves it, the method returns false with
        /// EndTime.
        /// </summary>
        public bool Solve(float distance, out float solution)
        {
            float remainingDistance = distance;
            foreach (BaseballSubTrajectory a in _subTrajectories)
            {
                if (a.Solve(remainingDistance, out solution))
                {
                    return true;
                }

                remainingDistance -= (a.EndPosition - a.StartPosition).ToVector2XZ().magnitude;
            }

            solution = EndTime;
            return false;
        }

        public void DebugDraw(uint resolution)
        {
            for (int i = 0; i < _subTrajectories.Count; ++i)
            {
                _subTrajectories[i].DebugDraw(resolution);
            }

        }

        public bool IsBallistic(float time)
        {
            // Like GetNextBounceTime, these need a time at or after StartTime.
            return GetSubTrajectory(time).IsBallistic;
        }

        public bool IsRolling(float time)
        {
            return GetSubTrajectory(time).IsRolling;
        }

        public bool HasStopped(float time)
        {
            // Only the final resting segment uses a PointTrajectory. Because a boundary instant
            // resolves to the earlier segment, this is true only for times after EndTime.
            return GetSubTrajectory(time).trajectory is PointTrajectory;
        }

        /// <summary>
        /// Adds one hop from the context, using bounceVerticalVelocity as the upward speed and
        /// keeping the horizontal speed, then continues with CreateRollingTrajectory. Nothing is
        /// added unless horizontal speed exceeds MinRollVelocity. The landing velocity is reflected
        /// and restituted first; on a fence collision, SetContextOnFenceCollision then replaces
        /// position and velocity with the fence rebound.
        /// </summary>
        public void CreateRollingBounceTrajectory(TrajectoryCalculationContext context, float bounceVerticalVelocity)
        {
            if (context.StartVelocity.WithY(0.0f).magnitude > context.ballPhysicContext.MinRollVelocity)
            {
                Vector3 velocity = new Vector3(context.StartVelocity.x, bounceVerticalVelocity, context.StartVelocity.z);
                context.StartVelocity = velocity;

                //Create new ballistic trajectory;
                ITrajectory trajectory = new BallisticTrajectory(context.StartPosition, velocity, context.Gravity);

                // Convert it into a subtrajectory for recording purposes.
                BaseballSubTrajectory subTraj = new BaseballSubTrajectory(context.StartTime, trajectory);

                // Solve trajectory for time.
                float firstSolution, medianSolution;
                // firstSolution is the second out parameter, in the same order as in
                // CreateSubTrajectory.
                trajectory.Solve(0, out medianSolution, out firstSolution);

                // Update the subtrajectory end time.
                subTraj.EndTime = subTraj.StartTime + firstSolution;

                float fenceEndTime;
                // Returns the landing time when nothing collides, so the assignment below only
                // changes the end on a fence hit.
                bool collide = DetectFenceCollisionAndGetNewEndtime(context, firstSolution, trajectory, false, out fenceEndTime);
                //If we've hit a fence and the time of the end point was change by the fence systems
                subTraj.EndTime = fenceEndTime;

                _subTrajectories.Add(subTraj);

                context.StartTime = subTraj.EndTime;
                context.StartPosition = subTraj.GetPosition(subTraj.EndTime);
                context.StartVelocity = ApplyRestitution(context, Vector3.Reflect(trajectory.GetTangentialVelocity(firstSolution), Vector3.up));
                if(collide)
                {
                    SetContextOnFenceCollision(context, subTraj);
                }

                CreateRollingTrajectory(context);
            }
        }

        /// <summary>
        /// Restarts from the segment's end, 0.01 along the fence normal, with the reflected
        /// fence-restituted velocity. Needs a non-null context.FenceEvent and a segment EndTime
        /// already set to the fence time.
        /// </summary>
        private void SetContextOnFenceCollision(TrajectoryCalculationContext context, BaseballSubTrajectory subTrajectory)
        {
            context.FenceEvent.Collide = true;
            context.StartTime = subTrajectory.EndTime;
            context.StartPosition = subTrajectory.GetPosition(subTrajectory.EndTime) + context.FenceEvent.Normal * 0.01f;

            // Adjust starting velocity to account for reflection of fence.
            context.StartVelocity = ReflectVelocityOnFence(context, subTrajectory);
        }

        /// <summary>
        /// Continues from the split point with the exact velocity there and no restitution, so the
        /// two roll segments join without a jump.
        /// </summary>
        private void SetContextOnEnterBarehandCatchTraj(TrajectoryCalculationContext context, BaseballSubTrajectory subTrajectory)
        {
            context.StartTime = subTrajectory.EndTime;
            context.StartPosition = subTrajectory.GetPosition(subTrajectory.EndTime);
            context.StartVelocity = subTrajectory.GetTangentialVelocity(subTrajectory.EndTime);
        }

        /// <summary>
        /// trajectorySolveTime is local. endTime is returned as global time and is replaced by the
        /// fence time, with a true result, only for a colliding crossing.
        /// </summary>
        private bool DetectFenceCollisionAndGetNewEndtime(TrajectoryCalculationContext context, float trajectorySolveTime, ITrajectory trajectory, bool rolling, out float endTime)
        {
            endTime = context.StartTime + trajectorySolveTime;
            Vector2 pos = trajectory.GetPosition(trajectorySolveTime).ToVector2XZ();
            CreateFenceEvent(context, pos, endTime, trajectory, rolling);

            // Adjust time value with fence hit time
            if (context.FenceValid && context.FenceEvent.Collide)
            {
                endTime = context.FenceTime;
                return true;
            }

            return false;
        }

        private enum eCatchZoneIntersectionType
        {
            MinUp = 0,
            MinDown = 1,
            MaxUp = 2,
            MaxDown = 3,
        }

        private float _startTime;
        private Vector2 _startHorizontalVelocity;
        private bool _constrainedToField;
        /// <summary>
        /// Positive infinity turns off clamping of rebound heights.
        /// </summary>
        private float _maxBounceHeight;
        /// <summary>
        /// A ground (x, z) point; null disables the limit check.
        /// </summary>
        private Vector2? limit;
        /// <summary>
        /// Filled by CreateFenceEvent, one entry per recorded crossing, in build order.
        /// </summary>
        private List<FenceEvent> _fenceEvents = new List<FenceEvent>();
        /// <summary>
        /// Compared squared, as 0.0001, against the squared context speed.
        /// </summary>
        private float kSpeedEpsilon = 0.01f;
        /// <summary>
        /// Ordered and contiguous in global time, with each segment starting where the previous one
        /// ends.
        /// </summary>
        private List<BaseballSubTrajectory> _subTrajectories = new List<BaseballSubTrajectory>();

    }
}
