/*
 * Fielder layer over the shared player behavior tree. It reads and writes the tree's named
 * variables for catch, tag, throw and cutoff data, role, readiness flags and shuffle-step aim,
 * while out-opportunity state lives in plain fields outside the tree. Each setter builds a new
 * shared wrapper and stores it under a name picked through eVariableNameIndex, and each getter
 * fetches that name and casts it. Reset restores fielder defaults, resets the catch and animation
 * tasks found in the tree, then hands over to PlayerBT.Reset.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace Game
{
    public class FielderBT : PlayerBT
    {
        /// <summary>
        /// Kept as a plain field rather than a tree variable. SetTagData and SetThrowData clear it
        /// when given null.
        /// </summary>
        OutOpportunity _outOpportunity;
        /// <summary>
        /// Never created in this class, so it must be assigned before SetTagData or SetThrowData
        /// receives null, because both call Clear on it; Reset does so.
        /// </summary>
        System.Collections.Generic.List<OutOpportunity> _outOpportunitiesList;

        public override eBTType BTType
        {
            get { return eBTType.Fielder; }
        }

        public OutOpportunity OutOpportunity
        {
            get { return _outOpportunity; }
            set { _outOpportunity = value; }
        }

        public System.Collections.Generic.List<OutOpportunity> OutOpportunitiesList
        {
            get { return _outOpportunitiesList; }
            set { _outOpportunitiesList = value; }
        }

        /// <summary>
        /// Each member's value is the index of its name in eVariableNames, so the two lists must
        /// keep the same order and length. For example, ThrowData is 6 and selects the seventh
        /// string.
        /// </summary>
        public enum eVariableNameIndex
        {
            CatchData,
            Role,
            IsThrowTransitionReady,
            IsReadyToMove,
            IsThrowComplete,
            TagData,
            ThrowData,
            AimForShuffleStepDestination,
            CutoffData,
            NeedsToUpdateIdleTime
        }

        private string[] eVariableNames = new string[]
        {
            "CatchData",
            "Role",
            "IsThrowTransitionReady",
            "IsReadyToMove",
            "IsThrowComplete",
            "TagData",
            "ThrowData",
            "AimForShuffleStepDestination",
            "CutoffData",
            "NeedsToUpdateIdleTime"
        };

        public override void OnAwake()
        {
            base.OnAwake();
        }

        /// <summary>
        /// Acceleration comes from FielderConstants.FielderRunAcceleration and angular speed is
        /// fixed at 120. The null tag and throw data also clear the out-opportunity fields.
        /// </summary>
        public override void Reset()
        {
            SetIsReadyToMove(true);
            SetIsThrowTransitionReady(true);
            SetAcceleration(ManagerSingleton<BallGameModel>.Instance.FielderConstants.FielderRunAcceleration);
            SetAngularSpeed(120f);
            SetAimForShuffleStepDestination(Vector3.zero);
            SetCatchData(null);
            SetIsThrowComplete(true);
            SetIsThrowTransitionReady(true);
            SetRole(eRole.None);
            SetTagData(null);
            SetThrowData(null);
            SetNeedToUpdateIdleTime(true);

            // FindTask yields null when the tree has no task of that type, so each task reset
            // below is skipped for trees that lack it.
            CanCatchBall canCatchBallTask = FindTask<CanCatchBall>();
            if (canCatchBallTask != null)
            {
                canCatchBallTask.Reset();
            }

            ThrowAnimAction throwAnimActionTask = FindTask<ThrowAnimAction>();
            if (throwAnimActionTask != null)
            {
                throwAnimActionTask.Reset();
            }

            CatchAnimAction catchAnimActionTask = FindTask<CatchAnimAction>();
            if (catchAnimActionTask != null)
            {
                catchAnimActionTask.Reset();
            }

            TagAnimAction tagAnimActionTask = FindTask<TagAnimAction>();
            if (tagAnimActionTask != null)
            {
                tagAnimActionTask.Reset();
            }

            // Runs last, so PlayerBT resets branch, movement type, AI flag, impulse and current
            // move speed and direction after the fielder values above are in place.
            base.Reset();
        }

        public void SetNeedToUpdateIdleTime(bool need)
        {
            SharedBool blendedValue = new SharedBool();
            blendedValue.SetValue(need);
            SetVariable(eVariableNames[(int)eVariableNameIndex.NeedsToUpdateIdleTime], blendedValue);
        }

        /// <summary>
        /// The read has no null check, as with the other boolean getters here: the variable must
        /// exist as a SharedBool, or the cast or the Value read throws.
        /// </summary>
        public bool NeedsToUpdateIdleTime()
        {
            SharedBool blendedValue = (SharedBool)GetVariable(eVariableNames[(int)eVariableNameIndex.NeedsToUpdateIdleTime]);
            return blendedValue.Value;
        }

        public void SetCatchData(CatchData catchData)
        {
            SharedCatchData blendedValue = new SharedCatchData();
            blendedValue.SetValue(catchData);
            SetVariable(eVariableNames[(int)eVariableNameIndex.CatchData], blendedValue);
        }

        /// <summary>
        /// Returns null both when the variable is missing and when it holds no data, so a caller
        /// cannot tell the two apart.
        /// </summary>
        public CatchData GetCatchData()
        {
            SharedCatchData blendedValue = (SharedCatchData)GetVariable(eVariableNames[(int)eVariableNameIndex.CatchData]);
            if (blendedValue != null)
            {
                return blendedValue.Value;
            }

            return null;
        }

        /// <summary>
        /// A null tag also clears OutOpportunity and empties OutOpportunitiesList before the null
        /// is stored. A non-null tag leaves both untouched.
        /// </summary>
        public void SetTagData(TagData tagData)
        {
            if (tagData == null)
            {
                OutOpportunity = null;
                OutOpportunitiesList.Clear();
            }

            SharedTagData blendedValue = new SharedTagData();
            blendedValue.SetValue(tagData);
            SetVariable(eVariableNames[(int)eVariableNameIndex.TagData], blendedValue);
        }

        public TagData GetTagData()
        {
            SharedTagData blendedValue = (SharedTagData)GetVariable(eVariableNames[(int)eVariableNameIndex.TagData]);
            if (blendedValue != null)
            {
                return blendedValue.Value;
            }

            return null;
        }

        /// <summary>
        /// Follows the same rule as SetTagData: a null throw clears the out-opportunity state, and
        /// a non-null one does not.
        /// </summary>
        public void SetThrowData(ThrowData throwData)
        {
            if (throwData == null)
            {
                OutOpportunity = null;
                OutOpportunitiesList.Clear();
            }

            SharedThrowData blendedValue = new SharedThrowData();
            blendedValue.SetValue(throwData);
            SetVariable(eVariableNames[(int)eVariableNameIndex.ThrowData], blendedValue);
        }

        public ThrowData GetThrowData()
        {
            SharedThrowData blendedValue = (SharedThrowData)GetVariable(eVariableNames[(int)eVariableNameIndex.ThrowData]);
            if (blendedValue != null)
            {
                return blendedValue.Value;
            }

            return null;
        }

        public void SetRole(eRole role)
        {

            SharedRole blendedValue = new SharedRole();
            blendedValue.SetValue(role);
            SetVariable(eVariableNames[(int)eVariableNameIndex.Role], blendedValue);
        }

        /// <summary>
        /// Falls back to eRole.None when the variable is missing, which is the same value Reset
        /// stores.
        /// </summary>
        public eRole GetRole()
        {
            SharedRole blendedValue = (SharedRole)GetVariable(eVariableNames[(int)eVariableNameIndex.Role]);
            if (blendedValue != null)
            {
                return blendedValue.Value;
            }
            else
            {
                return eRole.None;
            }
        }

        public void SetIsThrowTransitionReady(bool value)
        {
            SharedBool blendedValue = new SharedBool();
            blendedValue.SetValue(value);
            SetVariable(eVariableNames[(int)eVariableNameIndex.IsThrowTransitionReady], blendedValue);
        }

        public bool IsThrowTransitionReady()
        {
            SharedBool blendedValue = (SharedBool)GetVariable(eVariableNames[(int)eVariableNameIndex.IsThrowTransitionReady]);
            return blendedValue.Value;
        }

        public void SetIsReadyToMove(bool value)
        {
            SharedBool blendedValue = new SharedBool();
            blendedValue.SetValue(value);
            SetVariable(eVariableNames[(int)eVariableNameIndex.IsReadyToMove], blendedValue);
        }

        public bool IsReadyToMove()
        {
            SharedBool blendedValue = (SharedBool)GetVariable(eVariableNames[(int)eVariableNameIndex.IsReadyToMove]);
            return blendedValue.Value;
        }

        public void SetIsThrowComplete(bool value)
        {
            SharedBool blendedValue = new SharedBool();
            blendedValue.SetValue(value);
            SetVariable(eVariableNames[(int)eVariableNameIndex.IsThrowComplete], blendedValue);
        }

        public bool IsThrowComplete()
        {
            SharedBool blendedValue = (SharedBool)GetVariable(eVariableNames[(int)eVariableNameIndex.IsThrowComplete]);
            return blendedValue.Value;
        }

        public void SetAimForShuffleStepDestination(Vector3 destination)
        {
            SharedVector3 blendedValue = new SharedVector3();
            blendedValue.SetValue(destination);
            SetVariable(eVariableNames[(int)eVariableNameIndex.AimForShuffleStepDestination], blendedValue);
        }

        /// <summary>
        /// Returns Vector3.zero when the variable is missing, which is also what Reset stores, so a
        /// missing variable and a reset look alike.
        /// </summary>
        public Vector3 GetAimForShuffleStepDestination()
        {
            SharedVector3 blendedValue = (SharedVector3)GetVariable(eVariableNames[(int)eVariableNameIndex.AimForShuffleStepDestination]);
            if (blendedValue != null)
            {
                return blendedValue.Value;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// Reset does not touch cutoff data, so a stored value stays until it is replaced here.
        /// </summary>
        public void SetCutoffData(CutoffData data)
        {
            SharedCutoffData blendedValue = new SharedCutoffData();
            blendedValue.SetValue(data);
            SetVariable(eVariableNames[(int)eVariableNameIndex.CutoffData], blendedValue);
        }

        public CutoffData GetCutoffData()
        {
            SharedCutoffData blendedValue = (SharedCutoffData)GetVariable(eVariableNames[(int)eVariableNameIndex.CutoffData]);
            if (blendedValue != null)
            {
                return blendedValue.Value;
            }

            return null;
        }
    }
}
