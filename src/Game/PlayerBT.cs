/*
 * Base behavior tree for a ball player. It exposes the tree's named shared variables through typed
 * accessors for branch, movement mode and target, AI flag, speeds, acceleration, turning, arrival
 * distance and impulse. Awake caches the branch and movement-type variables once and then calls
 * the OnAwake hook. CurrentBranch and MovementType change those cached objects in place, while the
 * other setters store new wrappers by name. Movement setters also pick the mode: a transform gives
 * Transform, a point or area gives Position, and a positive impulse gives UserInput.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public abstract class PlayerBT : BehaviorTree
    {
        /// <summary>
        /// Each value indexes eVariableNames, so the two lists must keep the same order and length.
        /// For example, Impulse is 15 and selects the last name.
        /// </summary>
        private enum eVariableNameIndex
        {
            CurrentBranch,
            CurrentNode,
            DesiredBT,
            MovementType,
            MoveTargetPos,
            MoveTargetObj,
            IsAI,
            Speed,
            Motion,
            Acceleration,
            AngularSpeed,
            ArriveDistance,
            CurrentMoveSpeed,
            CurrentMoveDirection,
            TargetMovingSpeed,
            Impulse
        }

        private string[] eVariableNames = new string[]
        {
            "CurrentBranch",
            "CurrentNode",
            "DesiredBT",
            "MovementType",
            "MoveTargetPos",
            "MoveTargetObj",
            "IsAI",
            "Speed",
            "Motion",
            "Acceleration",
            "AngularSpeed",
            "ArriveDistance",
            "CurrentMoveSpeed",
            "CurrentMoveDirection",
            "TargetMovingSpeed",
            "Impulse"
        };

        /// <summary>
        /// Filled in Awake using as, so it stays null when the tree lacks CurrentBranch or holds it
        /// under another type.
        /// </summary>
        [SerializeField]
        private SharedBranchType _currentBranchType;

        [SerializeField]
        private SharedMovementType _movementType;

        /// <summary>
        /// When the cached variable is null, reads fall back to Undefined and writes are dropped.
        /// </summary>
        public eBTBranchType CurrentBranch
        {
            get
            {
                if (_currentBranchType != null)
                {
                    return (eBTBranchType)(int)_currentBranchType.GetValue();
                }

                return eBTBranchType.Undefined;
            }
            private set
            {
                if (_currentBranchType != null)
                {
                    _currentBranchType.SetValue(value);
                }
            }
        }

        /// <summary>
        /// Has the same null handling as CurrentBranch, with None as the fallback.
        /// </summary>
        public eMovementType MovementType
        {
            get
            {
                if (_movementType != null)
                {
                    return (eMovementType)(int)_movementType.GetValue();
                }

                return eMovementType.None;
            }
            private set
            {
                if (_movementType != null)
                {
                    _movementType.SetValue(value);
                }
            }
        }

        public abstract eBTType BTType { get; }

        /// <summary>
        /// Casts directly, so a variable stored under that name with another type throws
        /// InvalidCastException, while a missing one comes back null.
        /// </summary>
        private T GetVariableWithIndex<T>(eVariableNameIndex id) where T : SharedVariable
        {
            return (T)GetVariable(eVariableNames[(int)id]);
        }

        private void SetVariableWithIndex<T>(eVariableNameIndex id, T value) where T : SharedVariable
        {
            SetVariable(eVariableNames[(int)id], value);
        }

        /// <summary>
        /// The two variables are cached before OnAwake runs, so subclass setup already sees
        /// CurrentBranch and MovementType working.
        /// </summary>
        private void Awake()
        {
            _currentBranchType = GetVariable(eVariableNames[(int)eVariableNameIndex.CurrentBranch]) as SharedBranchType;
            _movementType = GetVariable(eVariableNames[(int)eVariableNameIndex.MovementType]) as SharedMovementType;

            OnAwake();
        }

        public virtual void OnAwake() { }

        public void ResetMovement()
        {
            MovementType = eMovementType.None;
        }

        /// <summary>
        /// MovementType is set to None before SetImpulse, and a zero speed leaves the mode alone,
        /// so the mode stays None.
        /// </summary>
        public virtual void Reset()
        {
            CurrentBranch = eBTBranchType.Undefined;
            MovementType = eMovementType.None;
            SetAIVariable(false);
            SetImpulse(0.0f, Vector3.zero);
            SetCurrentMoveDirection(Vector3.zero);
            SetCurrentMoveSpeed(0.0f);
        }

        public void SetAIVariable(bool value)
        {
            SetVariableWithIndex(eVariableNameIndex.IsAI, (SharedBool)value);
        }

        /// <summary>
        /// This getter and the ones below read Value without a null check, so the named variable
        /// must exist in the tree with the matching type.
        /// </summary>
        public bool GetAIVariable()
        {
            SharedBool IsAIVariable = GetVariableWithIndex<SharedBool>(eVariableNameIndex.IsAI);
            return IsAIVariable.Value;
        }

        public Transform GetMovementTargetObj()
        {
            SharedTransform blendedValue = GetVariableWithIndex<SharedTransform>(eVariableNameIndex.MoveTargetObj);
            return blendedValue.Value;
        }

        public void SetMovementToObject(Transform target)
        {
            MovementType = eMovementType.Transform;

            SharedTransform blendedValue = new SharedTransform();
            blendedValue.SetValue(target);
            SetVariableWithIndex(eVariableNameIndex.MoveTargetObj, blendedValue);
        }

        public Vector3 GetMovementTargetPos()
        {
            SharedVector3 blendedValue = GetVariableWithIndex<SharedVector3>(eVariableNameIndex.MoveTargetPos);
            return blendedValue.Value;
        }

        public void SetMovementToPosition(Vector3 target)
        {
            MovementType = eMovementType.Position;

            SharedVector3 blendedValue = new SharedVector3();
            blendedValue.SetValue(target);
            SetVariableWithIndex(eVariableNameIndex.MoveTargetPos, blendedValue);
        }

        /// <summary>
        /// Picks a random point inside a circle of the given radius around target. Folding the sum
        /// of two uniform draws weights larger distances, so points spread evenly over the disc
        /// area instead of bunching at the centre. For example, draws of 0.6 and 0.8 give rx 1.4
        /// and rw 0.6.
        /// </summary>
        public void SetMovementToArea(Vector2 target, float radius)
        {
            // A uniform fraction of a full turn; a draw of 0.25 gives an angle of π/2.
            var angle = 2.0f * Mathf.PI * ManagerSingleton<SimulationManager>.Instance.RandomBetweenLimits(0f, 1f);
            var rx = ManagerSingleton<SimulationManager>.Instance.RandomBetweenLimits(0f, 1f) + ManagerSingleton<SimulationManager>.Instance.RandomBetweenLimits(0f, 1f);
            // The offset is rw scaled by radius. The Vector2 result is
            // converted to a Vector3 with z equal to 0.
            var rw = rx > 1f ? 2f - rx : rx;
            var xOffset = radius * rw * Mathf.Cos(angle);
            var yOffset = radius * rw * Mathf.Sin(angle);
            var destination = new Vector2(target.x + xOffset, target.y + yOffset);
            SetMovementToPosition(destination);
        }

        public void SetAcceleration(float value)
        {
            SharedFloat blendedValue = new SharedFloat();
            blendedValue.SetValue(value);
            SetVariableWithIndex(eVariableNameIndex.Acceleration, blendedValue);
        }

        public float GetAcceleration()
        {
            SharedFloat blendedValue = (SharedFloat)GetVariable(eVariableNames[(int)eVariableNameIndex.Acceleration]);
            return blendedValue.Value;
        }

        /// <summary>
        /// The direction is scaled by the speed: direction (1,0,0) with speed 3 stores an impulse
        /// of (3,0,0), and 3 is also saved as TargetMovingSpeed. Only a positive speed switches the
        /// mode to UserInput; zero or a negative speed keeps the current mode.
        /// </summary>
        public void SetImpulse(float speed, Vector3 direction)
        {
            if (speed > 0.0f)
            {
                MovementType = eMovementType.UserInput;
            }
            SetTargetMovingSpeed(speed);
            SharedVector3 blendedValue = new SharedVector3();
            blendedValue.SetValue(direction * speed);
            SetVariableWithIndex(eVariableNameIndex.Impulse, blendedValue);
        }

        public Vector3 GetImpulse()
        {
            SharedVector3 blendedValue = (SharedVector3)GetVariable(eVariableNames[(int)eVariableNameIndex.Impulse]);
            return blendedValue.Value;
        }

        public Vector3 GetCurrentMoveDirection()
        {
            SharedVector3 blendedValue = (SharedVector3)GetVariable(eVariableNames[(int)eVariableNameIndex.CurrentMoveDirection]);
            return blendedValue.Value;
        }

        public void SetCurrentMoveDirection(Vector3 value)
        {
            SharedVector3 blendedValue = new SharedVector3();
            blendedValue.SetValue(value);
            SetVariable(eVariableNames[(int)eVariableNameIndex.CurrentMoveDirection], blendedValue);
        }

        public void SetTargetMovingSpeed(float value)
        {
            SharedFloat blendedValue = new SharedFloat();
            blendedValue.SetValue(value);
            SetVariableWithIndex(eVariableNameIndex.TargetMovingSpeed, blendedValue);
        }

        public float GetTargetMovingSpeed()
        {
            SharedFloat blendedValue = (SharedFloat)GetVariable(eVariableNames[(int)eVariableNameIndex.TargetMovingSpeed]);
            return blendedValue.Value;
        }

        public float GetCurrentMoveSpeed()
        {
            SharedFloat blendedValue = (SharedFloat)GetVariable(eVariableNames[(int)eVariableNameIndex.CurrentMoveSpeed]);
            return blendedValue.Value;
        }

        public void SetCurrentMoveSpeed(float value)
        {
            SharedFloat blendedValue = new SharedFloat();
            blendedValue.SetValue(value);
            SetVariable(eVariableNames[(int)eVariableNameIndex.CurrentMoveSpeed], blendedValue);
        }

        public void SetAngularSpeed(float value)
        {
            SharedFloat blendedValue = new SharedFloat();
            blendedValue.SetValue(value);
            SetVariableWithIndex(eVariableNameIndex.AngularSpeed, blendedValue);
        }

        public float GetAngularSpeed()
        {
            SharedFloat blendedValue = (SharedFloat)GetVariable(eVariableNames[(int)eVariableNameIndex.AngularSpeed]);
            return blendedValue.Value;
        }

        public void SetArriveDistance(float value)
        {
            SharedFloat blendedValue = new SharedFloat();
            blendedValue.SetValue(value);
            SetVariableWithIndex(eVariableNameIndex.ArriveDistance, blendedValue);
        }

        public float GetArriveDistance()
        {
            SharedFloat blendedValue = (SharedFloat)GetVariable(eVariableNames[(int)eVariableNameIndex.ArriveDistance]);
            return blendedValue.Value;
        }
    }
}
