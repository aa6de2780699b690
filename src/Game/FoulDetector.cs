/*
 * Classifies a batted ball's trajectory as fair or by kind of foul, working in a ground plane
 * taken from world X and Z. Fair territory is the quadrant where both coordinates are at least
 * minus the ball radius. GetFoulTrigger flags flight near the first- and third-base collider
 * objects and builds two boundary segments from that shifted origin toward base corners found in
 * the scene by name. It then decides by where the ball first bounces and ends, using crossing
 * tests on later sub-trajectories or IsBallFair's along-line test on the first.
 */
using UnityEngine;
using GameFramework;
using System.Collections.Generic;
using System.Linq;

namespace Game
{
    public class FoulDetector
    {
        #region Constant
        private const float kMaxFoulPoleDistanceCheck = 150.0f;
        /// <summary>
        /// Index 0 is the x axis and index 1 the 2D y axis (world Z). GetBaseLine indexes this by
        /// the eBaseLine value, so values outside 0 and 1 throw.
        /// </summary>
        private static readonly Vector2[] kBaseLineDirections = new Vector2[2] { Vector2.right, Vector2.up };
        #endregion

        #region Static field
        static readonly float _baseWidth = 0.577687f;
        /// <summary>
        /// Subtracted from both coordinates of a base's center to reach its corner with the lowest
        /// x and z.
        /// </summary>
        static readonly float _baseHalfWidth = _baseWidth / 2.0f;
        /// <summary>
        /// Fixed radius for the shifted origin and segment adjustments, independent of the
        /// baseballRadius arguments passed in.
        /// </summary>
        static readonly float _baseballRadius = 0.05f;
        static readonly string foulPoleString = "FoulPoleCollider";
        /// <summary>
        /// Prefix that makes GameObject.Find look for the bases as children of an object with this
        /// name.
        /// </summary>
        static readonly string _basesPath = "New_Bases/";
        #endregion

        #region Static Method
        /// <summary>
        /// Index 0 names third base and index 1 first base; appending foulPoleString gives names
        /// such as FirstBaseFoulPoleCollider.
        /// </summary>
        static readonly string[] kFoulBaseNames = new string[2] { "ThirdBase", "FirstBase" };

        public static float BaseHalfWidth { get { return _baseHalfWidth; } }
        public static Vector2 GetBaseLine(eBaseLine baseLine)
        {
            return kBaseLineDirections[(int)baseLine];
        }

        /// <summary>
        /// Offsets the line start by the ball radius along Right() for FirstBase and Left() for
        /// ThirdBase; other values get no offset.
        /// </summary>
        static Vector2 GetBaseLineOffset(eBaseLine baseLine, float baseballRadius)
        {
            var line = GetBaseLine(baseLine);
            switch (baseLine)
            {
                case eBaseLine.FirstBase:
                    return line.Right() * baseballRadius;
                case eBaseLine.ThirdBase:
                    return line.Left() * baseballRadius;
                default:
                    return Vector2.zero;
            }
        }


        /// <summary>
        /// The named object must exist in the scene, because the result of Find is dereferenced
        /// directly.
        /// </summary>
        public static Vector2 GetBaseFoulBaseCorner(string baseName)
        {
            GameObject baseGO = GameObject.Find(baseName);
            Vector2 pos = baseGO.transform.position.ToVector2XZ();
            pos.x = pos.x - _baseHalfWidth;
            pos.y = pos.y - _baseHalfWidth;
            return pos;
        }

        /// <summary>
        /// Keeps the first positive root: time1 if above zero, otherwise time2, otherwise -1.
        /// </summary>
        private static bool GetIntersectionTime(ITrajectory trajectory, Vector2 lineP, Vector2 lineQ, out float time)
        {
            Vector2 start = trajectory.GetPosition2D(0.0f);
            time = -1.0f;
            float time1 = -1.0f;
            float time2 = -1.0f;
            uint intersectionsFound = MeshEdgesUtils.GetTimeTrajectoryIntersectWithLine(start, trajectory, lineP, lineQ, out time1, out time2);
            if (intersectionsFound > 0)
            {
                if (time1 > 0.0f)
                {
                    time = time1;
                }
                else if (time2 > 0.0f)
                {
                    time = time2;
                }
            }
            return false;
        }

        /// <summary>
        /// Tests sub-trajectories from index 1 onward and stops at the first that crosses the
        /// segment, so the first sub-trajectory never counts. The returned time is absolute, being
        /// sub-trajectory start plus local time. With no crossing, pos is zero, time is infinite
        /// and the result is false.
        /// </summary>
        private static bool GetFoulLineIntersection(BaseballTrajectory hitTrajectory, LineSegment segment, out Vector2 pos, out float time)
        {
            pos = Vector2.zero;
            time = float.PositiveInfinity;
            List<BaseballSubTrajectory> subTrajectories = hitTrajectory.SubTrajectory;

            // discard SubTrajectory[0]
            for ( int i=1; i<subTrajectories.Count; ++i )
            {
                var sub = subTrajectories[i];
                Vector2 subTrajStart = sub.StartPosition.ToVector2XZ();
                float subTrajTime;
                Vector2 intersection;
                if (MeshEdgesUtils.Get2DIntersectionTime(subTrajStart, sub.trajectory, segment, out subTrajTime, out intersection))
                {
                    time = sub.StartTime + subTrajTime;
                    pos = sub.trajectory.GetPosition2D(subTrajTime);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lowers the smaller coordinate by the ball radius and leaves the larger one; (20, 0.1)
        /// becomes (20, 0.05) and (0.1, 20) becomes (0.05, 20).
        /// </summary>
        static Vector2 GetAdjustedBasePosition(Vector2 pos) 
        {
            var basePosition = pos;
            // Get only the farthest coordinate and remove ball radius
            if (basePosition.x > basePosition.y)
                basePosition.y -= _baseballRadius;
            else
                basePosition.x -= _baseballRadius;
            return basePosition;
        }

        /// <summary>
        /// Either output is null when its named object is absent from the scene.
        /// </summary>
        public static void GetFoulPoleCollider(out GameObject firstFoulPole, out GameObject thirdFoulPole)
        {
            firstFoulPole = GameObject.Find(kFoulBaseNames[1] + foulPoleString);
            thirdFoulPole = GameObject.Find(kFoulBaseNames[0] + foulPoleString);
        }

        /// <summary>
        /// Only dynamic ballistic sub-trajectories are tested, against a circle over their whole
        /// duration using horizontal velocity and acceleration; other kinds never collide.
        /// </summary>
        private static bool CollideWithFoulPole(BaseballSubTrajectory traj, Vector2 polePosition, float poleRadius) 
        {
            if (traj.IsDynamicBallistic) 
            {
                var timeRanges = TrajectoryUtil.Get2DCollisionTimeAcceleratedTrajectoryWithCircle(0.0f, traj.trajectory.Duration, polePosition, poleRadius,
                                                                                                  traj.trajectory.HorizontalAcceleration, traj.trajectory.HorizontalVelocity, traj.StartPosition);
                if(timeRanges != null && timeRanges.Count > 0) return true;
            }
            return false;
        }

        /// <summary>
        /// intersectionTime starts infinite and is set only when a crossing is accepted.
        /// goingNearOrHittingFoulPole is computed from the first sub-trajectory alone, independent
        /// of the returned trigger.
        /// </summary>
        public static eFoulTrigger GetFoulTrigger(BaseballTrajectory hitTrajectory, float baseballRadius, Vector3 offsetVelocity, Vector3 startVelocity, Vector3 startPosition,
            BallConstants constants, bool useSlowDownFactor, out float intersectionTime, out bool goingNearOrHittingFoulPole)
        {
            intersectionTime = float.PositiveInfinity;
            eFoulTrigger foulTrigger = eFoulTrigger.None;

            //Get Foul poles
            goingNearOrHittingFoulPole = false;
            BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
            var firstBaseGameObject  = model.FirstBaseColliderGameObject;
            var thirdBaseGameObject = model.ThirdBaseColliderGameObject;
            var firstBaseCollider = firstBaseGameObject.GetComponent<CapsuleCollider>();
            var thirdBaseCollider = thirdBaseGameObject.GetComponent<CapsuleCollider>();
            var firstBaseRadius = firstBaseCollider.radius;
            var secondBaseRadius = thirdBaseCollider.radius;
            Vector2 firstBasePosition2D = firstBaseGameObject.transform.position.ToVector2XZ();
            Vector2 thirdBasePosition2D = thirdBaseGameObject.transform.position.ToVector2XZ();

            float distanceLimitFromFoulPole = model.NoDoubterCameraConstants.DistanceLimitFromFoulPoleForNoDoubterCamera;

            BaseballSubTrajectory firstOriginalSubTraj = hitTrajectory.SubTrajectory[0];
            // The first test uses collider radius plus ball radius, and the second widens it by
            // the camera distance limit; either one sets the flag.
            if (CollideWithFoulPole(firstOriginalSubTraj, firstBasePosition2D, firstBaseRadius + baseballRadius) ||
                CollideWithFoulPole(firstOriginalSubTraj, thirdBasePosition2D, secondBaseRadius + baseballRadius))
            {
                goingNearOrHittingFoulPole = true;
            }
            else if (CollideWithFoulPole(firstOriginalSubTraj, firstBasePosition2D, firstBaseRadius + distanceLimitFromFoulPole) ||
                     CollideWithFoulPole(firstOriginalSubTraj, thirdBasePosition2D, secondBaseRadius + distanceLimitFromFoulPole))
            {
                goingNearOrHittingFoulPole = true;
            }

            Vector2 thirdBasePos = GetBaseFoulBaseCorner(_basesPath + kFoulBaseNames[0]);
            Vector2 firstBasePos = GetBaseFoulBaseCorner(_basesPath + kFoulBaseNames[1]);
            Vector2 bouncePos = hitTrajectory.GetPosition(hitTrajectory.FirstBounceTime).ToVector2XZ();
            Vector2 endingPosition = hitTrajectory.GetEndPosition().ToVector2XZ();

            // Both boundary segments start at this shifted origin, the corner of the fair
            // quadrant.
            Vector2 origin = new Vector2(-_baseballRadius, -_baseballRadius);
            Vector2 firstBaseAdjustedPosition = GetAdjustedBasePosition(thirdBasePos);
            Vector2 secondBaseAdjustedPosition = GetAdjustedBasePosition(firstBasePos);
            LineSegment firstBaseLine = new LineSegment(origin, firstBaseAdjustedPosition, new float[2]);
            LineSegment secondBaseLine = new LineSegment(origin, secondBaseAdjustedPosition, new float[2]);
            bool endInFair = endingPosition.x >= origin.x && endingPosition.y >= origin.y;
            //Checking trajectory that have bounce inside foul base line
            if (bouncePos.x >= origin.x && bouncePos.y >= origin.y)
            {
                // The first bounce is fair, so a later crossing of a boundary segment closer to
                // (0, 0) than the matching base corner makes the hit foul. With a corner 27 m
                // away, a crossing at 20 m triggers and one at 30 m leaves None.
                Vector2 firstBaseLineResult;
                float time = float.PositiveInfinity;
                if (GetFoulLineIntersection(hitTrajectory, firstBaseLine, out firstBaseLineResult, out time))
                {
                    float firstBaseToOriginDist = thirdBasePos.magnitude;
                    float resultToOriginDist = firstBaseLineResult.magnitude;
                    // bounce inside foul line
                    // result outside foul line
                    // trajectory intersects with foul line
                    if (resultToOriginDist < firstBaseToOriginDist)
                    {
                        intersectionTime = time;
                        foulTrigger = eFoulTrigger.CrossFirstBaseLine;
                    }
                }
                else
                {
                    // Reached only when the first segment has no crossing at all; a first-segment
                    // crossing beyond its corner ends the check with None.
                    Vector2 secondBaseLineResult;
                    float secondBaseTime = float.PositiveInfinity;
                    if (GetFoulLineIntersection(hitTrajectory, secondBaseLine, out secondBaseLineResult, out secondBaseTime))
                    {
                        float secondBaseToOriginDist = firstBasePos.magnitude;
                        float resultToOriginDist = secondBaseLineResult.magnitude;
                        if (resultToOriginDist < secondBaseToOriginDist)
                        {
                            intersectionTime = secondBaseTime;
                            foulTrigger = eFoulTrigger.CrossThirdBaseLine;
                        }
                    }
                }
            }
            else
            {
                // Set when the hit ends fair but its first fence contact lies below the origin on
                // both axes; such hits skip the crossing test below.
                bool findFenceBeforeFairBase = false;
                if (endInFair && hitTrajectory.FirstFenceEvent != null)
                {
                    Vector2 firstFenceEventPos = hitTrajectory.GetPosition(hitTrajectory.FirstFenceTime).ToVector2XZ();
                    if (firstFenceEventPos.x < origin.x && firstFenceEventPos.y < origin.y)
                    {
                        findFenceBeforeFairBase = true;
                    }
                }

                // The first bounce was foul yet the ball ends fair, so the same crossing test as
                // above labels it LandedFoulEndInFair.
                if (endInFair && !findFenceBeforeFairBase)
                {
                    //Trajectory hit mesh outside foul base line and land inside
                    Vector2 firstBaseLineResult;
                    float time = float.PositiveInfinity;
                    if (GetFoulLineIntersection(hitTrajectory, firstBaseLine, out firstBaseLineResult, out time))
                    {
                        float firstBaseToOriginDist = thirdBasePos.magnitude;
                        float resultToOriginDist = firstBaseLineResult.magnitude;
                        if (resultToOriginDist < firstBaseToOriginDist)
                        {
                            intersectionTime = time;
                            foulTrigger = eFoulTrigger.LandedFoulEndInFair;
                        }
                    }
                    else
                    {
                        Vector2 secondBaseLineResult;
                        float secondBaseTime = float.PositiveInfinity;
                        if (GetFoulLineIntersection(hitTrajectory, secondBaseLine, out secondBaseLineResult, out secondBaseTime))
                        {
                            float secondBaseToOriginDist = firstBasePos.magnitude;
                            float resultToOriginDist = secondBaseLineResult.magnitude;
                            if (resultToOriginDist < secondBaseToOriginDist)
                            {
                                intersectionTime = secondBaseTime;
                                foulTrigger = eFoulTrigger.LandedFoulEndInFair;
                            }
                        }
                    }
                }

                // Every remaining case starts as a foul and is cleared only if the first
                // sub-trajectory crosses a boundary at or beyond its base collider's along-line
                // distance.
                if (foulTrigger == eFoulTrigger.None)
                {
                    /**
                    * We are getting data only from first trajectory
                    */
                    foulTrigger = eFoulTrigger.TouchGroundFenceOrOutOfPlay;
                    var firstSubTraj = hitTrajectory.SubTrajectory[0];
                    Vector2 subTrajStart = firstSubTraj.GetPosition(firstSubTraj.StartTime).ToVector2XZ();
                    bool fairOnFirstBase = false;
                    bool fairOnSecondBase = false;

                    // Projecting each collider position onto its segment direction gives the
                    // along-line distance that IsBallFair compares against.
                    Vector2 firstBaseCollisionPos = firstBasePosition2D - origin;
                    Vector2 firstBaseProjection = firstBaseCollisionPos.Project(firstBaseAdjustedPosition - origin);
                    Vector2 secondBaseCollisionPos = thirdBasePosition2D - origin;
                    Vector2 secondBaseProjection = secondBaseCollisionPos.Project(secondBaseAdjustedPosition - origin);

                    float firstBaseLineResult, secondBaseLineResult;
                    firstBaseLineResult = float.PositiveInfinity;
                    secondBaseLineResult = float.PositiveInfinity;
                    bool fairOnFirst = IsBallFair(subTrajStart, firstSubTraj.trajectory, firstBaseLine, firstBasePosition2D, firstBaseProjection.magnitude,
                                                  firstBaseRadius + baseballRadius, out fairOnFirstBase, out firstBaseLineResult);
                    bool fairOnSecond = IsBallFair(subTrajStart, firstSubTraj.trajectory, secondBaseLine, thirdBasePosition2D, secondBaseProjection.magnitude,
                                                   secondBaseRadius + baseballRadius, out fairOnSecondBase, out secondBaseLineResult);
                    
                    // The time is recorded whenever a crossing was accepted, even if it fell short
                    // of the collider and the hit stays foul; first base is preferred when both
                    // were accepted.
                    if(fairOnFirstBase) 
                    {
                        intersectionTime = hitTrajectory.StartTime + firstBaseLineResult;
                    }
                    else if(fairOnSecondBase) 
                    {
                        intersectionTime = hitTrajectory.StartTime + secondBaseLineResult;
                    }
                    
                    if ( (fairOnFirstBase && fairOnFirst) || (fairOnSecondBase && fairOnSecond) )
                    {
                        foulTrigger = eFoulTrigger.None;
                    }
                }
            }

            return foulTrigger;
        }

        /// <summary>
        /// Accepts the point when it lies within maxDist of (0, 0), not of the shifted origin, and
        /// inside the quadrant set by the segment's first vertex.
        /// </summary>
        private static bool IsPossibleSolution(ITrajectory traj, LineSegment segment, float time, float maxDist, out Vector2 intersection)
        {
            intersection = traj.GetPosition2D(time);
            if ( intersection.magnitude < maxDist &&
                 intersection.x >= segment.Vertices2D[0].x && intersection.y >= segment.Vertices2D[0].y )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds where the trajectory crosses the line through the segment's endpoints, accepting
        /// the latest valid crossing or else the earliest. It reports fair when that crossing's
        /// projection along the segment reaches poleDist minus poleRadius minus the ball radius.
        /// With poleDist 100 and poleRadius 0.6 the threshold is 99.35, so 99.5 is fair and 90 is
        /// not.
        /// </summary>
        private static bool IsBallFair(Vector2 startPos, ITrajectory traj, LineSegment segment, Vector2 polePosition, float poleDist, float poleRadius, 
                                       out bool intersect, out float time) 
        {
            time = float.PositiveInfinity;
            intersect = false;
            float kGetIntersectionTimeInvalidTime = -1f;
            //Find intersection on baseline
            float intersectionTime1 = kGetIntersectionTimeInvalidTime;
            float intersectionTime2 = kGetIntersectionTimeInvalidTime;
            float numIntersectionTimes = MeshEdgesUtils.GetTimeTrajectoryIntersectWithLine(startPos, traj, segment.Vertices2D[0], segment.Vertices2D[1], out intersectionTime1, out intersectionTime2);
            if(numIntersectionTimes > 0) 
            {
                Vector2 intersection = Vector2.zero;
                float largestIntersectionTime = 0.0f;  // For replays we need to start with the largest/latest time first.
                float smallestIntersectionTime = 0.0f;
                // A root that was not found stays at -1, so a single crossing at a time above -1
                // sorts as the largest.
                if(intersectionTime1 > intersectionTime2) 
                {
                    largestIntersectionTime = intersectionTime1;
                    smallestIntersectionTime = intersectionTime2;
                } 
                else 
                {
                    largestIntersectionTime = intersectionTime2;
                    smallestIntersectionTime = intersectionTime1;
                }
                
                // Crossings farther than twice the along-line collider distance from (0, 0) are
                // rejected.
                float maxDist = poleDist * 2.0f;
                if(IsPossibleSolution(traj, segment, largestIntersectionTime, maxDist, out intersection)) 
                {
                    intersect = true;
                    time = largestIntersectionTime;
                } else 
                {
                    intersect = IsPossibleSolution(traj, segment, smallestIntersectionTime, maxDist, out intersection);
                    time = smallestIntersectionTime;
                }
                
                if (intersect)
                {
                    Vector2 edgeToCoord = segment.Vertices2D[1] - segment.Vertices2D[0];
                    float adjustedPoleDist = poleDist - (poleRadius + _baseballRadius);
                    Vector2 proj = intersection.Project(edgeToCoord);
                    float mag = proj.magnitude;
                    if (mag >= adjustedPoleDist)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Treats the base line as a ray from its radius-offset start and the ball path as a ray
        /// from start toward end. A crossing counts when the ball-ray parameter is at most 1, which
        /// marks ballEndPosition because the direction is end minus start.
        /// </summary>
        public static bool TestBaseLineIntersection(eBaseLine baseLine, Vector2 ballStartPosition, Vector2 ballEndPosition, float baseballRadius)
        {
            Vector2 closestGround;
            float segment1Bounds, segment2Bounds;
            var direction = ballEndPosition - ballStartPosition;
            if (VectorTools.RaysIntersect(GetBaseLineOffset(baseLine, baseballRadius), GetBaseLine(baseLine), ballStartPosition, direction, out closestGround, out segment1Bounds, out segment2Bounds))
            {
                return segment2Bounds <= 1.0f;
            }
            return false;
        }
        #endregion
    }
}
