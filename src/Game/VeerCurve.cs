/*
 * Moves a runner along a time-parameterised curve toward a base. The constructor reads base
 * centers and rounding settings from BallGameModel and picks a control point for the target base.
 * It expresses the start, control and target points in a frame centered on the base's runner
 * position, then computes the curve length to scale time by moveSpeed. GetPosition then maps an
 * absolute time back to a world XZ point, measured from the startTime given at construction.
 */
using System;
using GameFramework;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Game
{
    public class VeerCurve
    {
        //
        // This class calculates a quadratic bezier curve that can be used
        // to control position along a smooth curve from retreat to the base path.
        //
        // The curve is simple.  It starts with player's intended position and ends
        // at the target base.  The control point is calculatd to transition
        // the player back to the base path.
        //
        // To simplify the math, the curve is placed at the origin and rotated to
        // get the curve alligned from an orthoganal line to its base position.
        //
        // To put the curve into its proper position, we just evaluate the
        // b 0th point and add the base position. 
        //
        
        private const float _angle360rad = Mathf.PI * 2.0f;

        /// <summary>
        /// Per-base frame angles in radians; _secondBaseAngleRad has no initializer, so it is 0.
        /// </summary>
        private readonly static float _firstBaseAngleRad = Mathf.PI / 2.0f;
        private readonly static float _secondBaseAngleRad;
        private readonly static float _thirdBaseAngleRad = Mathf.PI / 2.0f;
        private readonly static float _homePlateAngleRad = Mathf.PI;

        /// <summary>
        /// Cached base center coordinates, read on each construction from Bases 0 to 2.
        /// </summary>
        private float _firstBaseX;
        private float _secondBaseX;
        private float _secondBaseZ;
        private float _thirdBaseX;
        private float _thirdBaseZ;

        private Vector3 _firstBaseCtrlPt;
        private Vector3 _secondBaseFollowCtrlPt;
        private Vector3 _secondBaseCtrlPt;
        private Vector3 _thirdBaseCtrlPt;
        private Vector3 _thirdBaseFollowCtrlPt;
        private Vector3 _homePlateCtrlPt;

        private Vector2 _p0;
        private Vector2 _p1;
        private Vector2 _p2;
        private Vector2 _a;
        private Vector2 _b;

        private float _startTime;
        private float _timeResFact;

        private float _xOrg;
        private float _yOrg;
        private float _axisRot;
        private bool _firstCurve = false;

        public VeerCurve(bool firstCurve, Vector2 startPoint, Base targetBase, float moveSpeed, float startTime)
        {
            _firstBaseX = ManagerSingleton<BallGameModel>.Instance.Bases[0].GetCenterOfBase().x;
            _secondBaseX = ManagerSingleton<BallGameModel>.Instance.Bases[1].GetCenterOfBase().x;
            _secondBaseZ = ManagerSingleton<BallGameModel>.Instance.Bases[1].GetCenterOfBase().z;
            _thirdBaseX = ManagerSingleton<BallGameModel>.Instance.Bases[2].GetCenterOfBase().x;
            _thirdBaseZ = ManagerSingleton<BallGameModel>.Instance.Bases[2].GetCenterOfBase().z;

            // Fixed control points used when the runner starts farther than SmoothingDistance
            // away. The Follow variants serve curves that are not the first; these and the home
            // plate point sit halfway to a base along one axis.
            _firstBaseCtrlPt = new Vector3(_firstBaseX - ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.FirstBaseCurveCtrlDist, 0.0f, -1.0f * ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.FirstBaseCurveCtrlMag);
            _secondBaseFollowCtrlPt = new Vector3(_secondBaseX + ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.FollowingBaseCurveCtrlMag, 0.0f, _secondBaseZ / 2.0f);
            _secondBaseCtrlPt = new Vector3(_secondBaseX + ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.FollowingBaseCurveCtrlMag, 0.0f, _secondBaseZ - ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SecondBaseCurveCtrlDist);
            _thirdBaseCtrlPt = new Vector3(ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.ThirdBaseCurveCtrlDist, 0.0f, _thirdBaseZ + ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.FollowingBaseCurveCtrlMag);
            _thirdBaseFollowCtrlPt = new Vector3(_thirdBaseX / 2.0f, 0.0f, _thirdBaseZ + ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.FollowingBaseCurveCtrlMag);
            _homePlateCtrlPt = new Vector3(-1.0f * ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.FollowingBaseCurveCtrlMag, 0.0f, _thirdBaseZ / 2.0f);

            var targetPosition = targetBase.RunnerPosition.ToVector2XZ();

            _firstCurve = firstCurve;
            _startTime = startTime;
            _xOrg = targetBase.RunnerPosition.x;
            _yOrg = targetBase.RunnerPosition.z;
            // The frame turns by 2π minus the base angle: for first base that is 2π - π/2 = 3π/2,
            // and for second base a full turn, equal to no rotation.
            _axisRot = _angle360rad - GetAxisRotation(targetBase);

            // The straight-line distance from start to target selects between fixed and scaled
            // control points.
            var distBetweenPoints = startPoint.DistanceTo(targetPosition);
            var bezierCtrlPt = GetVeerCtrlPt(targetBase, distBetweenPoints).ToVector2XZ();

            // Each point is shifted by the origin and then rotated by _axisRot.
            _p0 = new Vector2(xPrime(startPoint.x - _xOrg, startPoint.y - _yOrg, _axisRot), zPrime(startPoint.x - _xOrg, startPoint.y - _yOrg, _axisRot));
            // The origin is the target runner position itself, so _p2 is always (0, 0).
            _p2 = new Vector2(xPrime(targetPosition.x - _xOrg, targetPosition.y - _yOrg, _axisRot), zPrime(targetPosition.x - _xOrg, targetPosition.y - _yOrg, _axisRot));
            _p1 = new Vector2(xPrime(bezierCtrlPt.x - _xOrg, bezierCtrlPt.y - _yOrg, _axisRot), zPrime(bezierCtrlPt.x - _xOrg, bezierCtrlPt.y - _yOrg, _axisRot));

            // With these, the curve is a t² + b t + p0 for t from 0 to 1.
            _a.x = _p0.x - 2.0f * _p1.x + _p2.x;
            _a.y = _p0.y - 2.0f * _p1.y + _p2.y;
            _b.x = 2.0f * _p1.x - 2.0f * _p0.x;
            _b.y = 2.0f * _p1.y - 2.0f * _p0.y;

            // The derivative is 2a t + b, so its squared length is A t² + B t + C with these
            // coefficients.
            float A = 4.0f * (_a.x * _a.x + _a.y * _a.y);
            float B = 4.0f * (_a.x * _b.x + _a.y * _b.y);
            float C = (_b.x * _b.x + _b.y * _b.y);

            var Sabc = 2 * Mathf.Sqrt(A + B + C);
            var A_2 = Mathf.Sqrt(A);
            var A_32 = 2 * A * A_2;
            var C_2 = 2 * Mathf.Sqrt(C);
            var BA = B / A_2;

            // Closed-form integral of the square root of A t² + B t + C over 0 to 1, giving the
            // curve length. When A is 0 (control point at the chord midpoint), the divisions by
            // A_2 give non-finite values.
            var totDist = (A_32 * Sabc + A_2 * B * (Sabc - C_2) + (4 * C * A - B * B) * Mathf.Log((2 * A_2 + BA + Sabc) / (BA + C_2))) / (4 * A_32);
            // Time needed to cover the length at moveSpeed; for example, a length of 12 at speed 6
            // gives 2, so GetPosition reaches the target 2 time units after _startTime.
            _timeResFact = totDist / moveSpeed;
        }

        public Vector2 GetPosition(float time)
        {
            // Normalised parameter: 0 at _startTime and 1 after _timeResFact. It is not clamped,
            // so earlier or later times extrapolate past the ends.
            var realTime = (time - _startTime) / _timeResFact;

            var retVal = new Vector2(0,0);
            // Bernstein form of the quadratic through _p0, _p1 and _p2.
            retVal = (1.0f - realTime) * (1.0f - realTime) * _p0 + 2.0f * (1.0f - realTime) * realTime * _p1 + realTime * realTime * _p2;

            // Rotating by the negated angle and adding the origin undoes the constructor's
            // transform, giving world XZ.
            var pos = new Vector2(xPrime(retVal.x, retVal.y, -1.0f * _axisRot) + _xOrg, zPrime(retVal.x, retVal.y, -1.0f * _axisRot) + _yOrg);

            return pos;
        }

        /// <summary>
        /// Maps the target base type to its frame angle; any other type gets 0.
        /// </summary>
        private float GetAxisRotation(Base targetBase)
        {
            float angle = 0.0f;
            switch(targetBase.BaseType)
            {
                case eBaseType.ke_FirstBase:
                    angle = _firstBaseAngleRad;
                    break;
                case eBaseType.ke_SecondBase:
                    angle = _secondBaseAngleRad;
                    break;
                case eBaseType.ke_ThirdBase:
                    angle = _thirdBaseAngleRad;
                    break;
                case eBaseType.ke_HomePlate:
                    angle = _homePlateAngleRad;
                    break;
                default:
                    angle = 0.0f;
                    break;
            }
            return angle;
        }

        /// <summary>
        /// Starts from the base center, which stays the result for any base type not listed. Beyond
        /// SmoothingDistance a fixed control point is used. Closer in, one coordinate becomes
        /// distance over SmoothingFactor, so the bend shrinks as the start nears the base; distance
        /// 4 with factor 2 puts the first-base point at z -2. Second and third base use their
        /// Follow points whenever the curve is not the first.
        /// </summary>
        private Vector3 GetVeerCtrlPt(Base targetBase, float distFromBase)
        {
            var ctrlPtPos = targetBase.GetCenterOfBase();

            switch(targetBase.BaseType)
            {
                case eBaseType.ke_FirstBase:
                    if(distFromBase > ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SmoothingDistance)
                    {
                        ctrlPtPos = _firstBaseCtrlPt;
                    }
                    else
                    {
                        ctrlPtPos = new Vector3(_firstBaseCtrlPt.x, _firstBaseCtrlPt.y, -1.0f * distFromBase / ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SmoothingFactor);
                    }
                    break;
                case eBaseType.ke_SecondBase:
                    if(_firstCurve)
                    {
                        if(distFromBase > ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SmoothingDistance)
                        {
                            ctrlPtPos = _secondBaseCtrlPt;
                        }
                        else
                        {
                            ctrlPtPos = new Vector3(_secondBaseX + distFromBase / ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SmoothingFactor, _secondBaseCtrlPt.y, _secondBaseCtrlPt.z);
                        }
                    }
                    else
                    {
                        ctrlPtPos = _secondBaseFollowCtrlPt;
                    }
                    break;
                case eBaseType.ke_ThirdBase:
                    if(_firstCurve)
                    {
                        if(distFromBase > ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SmoothingDistance)
                        {
                            ctrlPtPos = _thirdBaseCtrlPt;
                        }
                        else
                        {
                            ctrlPtPos = new Vector3(_thirdBaseCtrlPt.x, _thirdBaseCtrlPt.y, _thirdBaseZ + distFromBase / ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SmoothingFactor);
                        }
                    }
                    else
                    {
                        ctrlPtPos = _thirdBaseFollowCtrlPt;
                    }
                    break;
                case eBaseType.ke_HomePlate:
                    if(distFromBase > ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SmoothingDistance)
                    {
                        ctrlPtPos = _homePlateCtrlPt;
                    }
                    else
                    {
                        ctrlPtPos = new Vector3(-1.0f * distFromBase / ManagerSingleton<BallGameModel>.Instance.BaseRoundingContext.SmoothingFactor, _homePlateCtrlPt.y, _homePlateCtrlPt.z);
                    }
                    break;
            }
            return ctrlPtPos;
        }
        /// <summary>
        /// xPrime and zPrime apply the matrix [cos sin; -sin cos] to (x, z); calling them with
        /// -angle undoes it.
        /// </summary>
        private float xPrime(float x, float z, float angle) { return (Mathf.Cos(angle) * x + Mathf.Sin(angle) * z); } 

        private float zPrime(float x, float z, float angle) { return (-1.0f * Mathf.Sin(angle) * x + Mathf.Cos(angle) * z);
        }

    }
}
