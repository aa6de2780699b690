/*
 * Chooses and starts a fielder's throwing animation. UpdateThrow reads throw data from the
 * fielder's behaviour tree and picks a pitch-out, pickoff, fake or regular throw. It writes the
 * matching animator parameters, plays the animation and marks the throw incomplete in the
 * behaviour tree. The static helpers map the angle between the fielder's facing and the target to
 * one of the ThrowAnims buckets and to a signed animator angle. GetTransitionConditionsValues
 * packages such values as transition conditions.
 */
using System;
using System.Collections.Generic;
using Game.debug;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class ThrowManager
    {
        public bool IsAnimStarted { get; set; }

        public class ThrowAnimData
        {
            public string Name;
            public float MinAngle;
            public float MaxAngle;
            public float ActualAngle;
        }

        /// <summary>
        /// Five buckets cover 0 to 180 degrees of unsigned angle; a shared edge such as 22.5 goes
        /// to the earlier entry because FindThrow stops at the first match. ActualAngle -180 marks
        /// the last bucket, which GetThrowAngle leaves unsigned.
        /// </summary>
        public static ThrowAnimData[] ThrowAnims = {
            new ThrowAnimData {  Name = "Throw_0",  MinAngle = 0.0f,    MaxAngle = 22.5f,   ActualAngle = 0 },
            new ThrowAnimData {  Name = "Throw_45", MinAngle = 22.5f,   MaxAngle = 67.5f,   ActualAngle = 45 },
            new ThrowAnimData {  Name = "Throw_90", MinAngle = 67.5f,   MaxAngle = 112.5f,  ActualAngle = 90 },
            new ThrowAnimData {  Name = "Throw_135",MinAngle = 112.5f,  MaxAngle = 157.5f,  ActualAngle = 135 },
            new ThrowAnimData {  Name = "Throw_180",MinAngle = 157.5f,  MaxAngle = 180.0f,  ActualAngle = -180 } };
        
        public static readonly string[] kThrowConditions = {"isThrow", "throwDistance", "throwAngle", "iRunningSpeed"};
        
        private Fielder _fielder;
        private DefAnimHelper.AnimType _throwAnimType;
        private ThrowData _throwData;

        public ThrowManager(Fielder fielder)
        {
            _fielder = fielder;
        }

        /// <summary>
        /// Returns the first bucket containing the angle, or null for values below 0 or above 180.
        /// </summary>
        private static ThrowAnimData FindThrow(float angleInDegrees)
        {
            ThrowAnimData throwAnimData = null;
            for (int i = 0; i < ThrowAnims.Length; i++)
            {
                if (angleInDegrees >= ThrowAnims[i].MinAngle && angleInDegrees <= ThrowAnims[i].MaxAngle)
                {
                    throwAnimData = ThrowAnims[i];
                    break;
                }
            }
            return throwAnimData;
        }

        /// <summary>
        /// When the behaviour tree supplies no new data, the throw data and animation type stored
        /// by an earlier call are reused, so the first call needs data.
        /// </summary>
        public void UpdateThrow(float deltaTime)
        {
            IsAnimStarted = true;            

            var newThrowData = _fielder.FielderBT.GetThrowData();
            if (newThrowData != null)
            {
                _throwData = newThrowData;
                if (_throwData.ThrowType == eThrowType.PickOff)
                {
                    if (_throwData.ThrowLocation == eThrowLocation.ke_PitchOut)
                    {
                        _throwAnimType = DefAnimHelper.AnimType.Pitch;
                    }
                    else
                    {
						eThrowLocation throwLocation = _throwData.ThrowLocation;
						//keep the direction the fielder is facing instead of doing a random turn.
						if (!_fielder.RightHanded)
						{
							if (throwLocation == eThrowLocation.ke_FirstBase)
							{
								throwLocation = eThrowLocation.ke_ThirdBase;
							}
							else if (throwLocation == eThrowLocation.ke_ThirdBase)
							{
								throwLocation = eThrowLocation.ke_FirstBase;
							}
						}
						_fielder.Mecanim.SetInt(DefAnimHelper.PickoffTargetHash, (int)throwLocation);
                        _throwAnimType = DefAnimHelper.AnimType.Pickoff;
                    }
                }
                else if(_throwData.ThrowType == eThrowType.FakeThrow)
                {
					// Random.Range with int arguments excludes the maximum, so the fake-throw
					// variant is 0 or 1.
					_fielder.Mecanim.SetInt(DefAnimHelper.iRandomFakeThrow, UnityEngine.Random.Range(0, 2));
					_throwAnimType = DefAnimHelper.AnimType.FakeThrow;
                }
                else
                {
                    _throwAnimType = DefAnimHelper.AnimType.Throw;
                }
            }

            // A pitch-out is also a PickOff throw, so PitchStarted is set for pickoffs including
            // pitch-outs; the distance and angle parameters below are written only for fake and
            // regular throws.
            if (_throwAnimType == DefAnimHelper.AnimType.Pitch || _throwAnimType == DefAnimHelper.AnimType.Pickoff)
            {
                if (_throwData.ThrowType == eThrowType.PickOff)
                {
                    _fielder.PitchStarted = true;
                }
            }
            else
            {
                // Example: a target 30 degrees off facing with negative cross-product y gives
                // direction -1, bucket Throw_45 and animator angle -45, or 45 for a left-hander.
                int throwDirectionToTarget = 1;
                ThrowAnimData throwData = GetThrowData(_fielder, _throwData.ThrowTarget, out throwDirectionToTarget);
                int throwAngle = GetThrowAngle(_fielder, throwDirectionToTarget, throwData);

                _fielder.Mecanim.SetInt(DefAnimHelper.ThrowDistanceHash, (int)_throwData.ThrowDistanceType);
                _fielder.Mecanim.SetInt(DefAnimHelper.ThrowAngleHash, throwAngle);

                // In debug-config runs with a replay manager present, the fielder's current
                // animation name is recorded.
                if(ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() && ManagerSingleton<ReplayManager>.Instance != null)
                {
                    KeyValuePair<string, object> animName = new KeyValuePair<string, object>(PlayReplay.AnimationNameKey, _fielder.GetCurrentAnimName());
                    ManagerSingleton<ReplayManager>.Instance.AddFielderRecord(_fielder, new EmptyAction(_fielder), ReplayManager.PlayerActionType.PlayingAnimation, -1, animName);
                }
            }

            _fielder.SetIdleBlendValue(0f, false);
            _fielder.Mecanim.applyRootMotion = !_fielder.IsColliding;

            // A regular throw requested while layer 0 is outside the loaded locomotion state plays
            // ThrowAnyState instead of Throw.
            if (_throwAnimType == DefAnimHelper.AnimType.Throw &&
                _fielder.Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash != DefAnimHelper.LoadedLocomotionStateHash)
            {
                _fielder.PlayAnim(DefAnimHelper.AnimType.ThrowAnyState);
            }
            else
            {
                _fielder.PlayAnim(_throwAnimType);
            }

            _fielder.FielderBT.SetIsThrowComplete(false);

        }

        /// <summary>
        /// Measures the unsigned angle between the fielder's forward vector and the XZ vector to
        /// the target, from throwerPos when given. The side comes from the sign of the cross
        /// product's y and is returned through throwDirection as 1 or -1.
        /// </summary>
        public static ThrowAnimData GetThrowData(Fielder fielder, Vector2 throwTarget, out int throwDirection, Vector2? throwerPos = null)
        {
            Vector3 fromPos = fielder.GetPosition();
            if (throwerPos.HasValue)
            {
                fromPos = throwerPos.Value.ToVector3XZ();
            }

            var toTarget = (throwTarget).ToVector3XZ() - fromPos;
            float angleToActionInDegrees = Vector3.Angle(fielder.GetTransform_Forward(), toTarget);
            
            throwDirection = 1;
            Vector3 crossProduct = Vector3.Cross(fielder.GetTransform_Forward(), toTarget);
            if (crossProduct.y < 0)
            {
                throwDirection = -1;
            }

            // The signed angle is made absolute again, so FindThrow only sees 0 to 180 and the
            // side travels solely in throwDirection.
            angleToActionInDegrees *= throwDirection;

            return FindThrow(Mathf.Abs(angleToActionInDegrees)); ;
        }

        /// <summary>
        /// Mirrors the bucket's angle by throwDirection, then again for a left-hander, so the two
        /// cancel for a left-handed throw to the negative side; -180 is returned as is.
        /// </summary>
        public static int GetThrowAngle(Fielder fielder, int throwDirection, ThrowAnimData throwAnimData)
        {
            int throwAngle = (int)throwAnimData.ActualAngle;
            if (throwAngle != -180)
            {
                throwAngle *= throwDirection;
                if (!fielder.RightHanded)
                {
                    throwAngle *= -1;
                }
            }
            return throwAngle;
        }

        /// <summary>
        /// Builds one condition per kThrowConditions entry in index order; the first carries no
        /// value, the other three take throwDirection, throwAngle and runningSpeed.
        /// </summary>
        public static List<AnimationData.ConditionsInfo> GetTransitionConditionsValues(int runningSpeed, int throwDirection, int throwAngle)
        {
            List<AnimationData.ConditionsInfo> conditions = new List<AnimationData.ConditionsInfo>();

            conditions.Add(new AnimationData.ConditionsInfo(kThrowConditions[0]));
            conditions.Add(new AnimationData.ConditionsInfo(kThrowConditions[1], throwDirection));
            conditions.Add(new AnimationData.ConditionsInfo(kThrowConditions[2], throwAngle));
            conditions.Add(new AnimationData.ConditionsInfo(kThrowConditions[3], runningSpeed));

            return conditions;
        }
		
		
    }
}
