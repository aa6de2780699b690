/*
 * Pitcher layer over the shared player behavior tree. It sets the tree's named pitching flags and
 * wait times, reads the pitch-complete and comebacker flags, and stores pitch data. Most setters
 * write through SetVariableValue, while SetPitchData stores a new SharedPitchData wrapper. Reset
 * clears pitch state and the pitching animation tasks; ResetPitcher is a lighter reset that sets
 * SetIdle instead.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace Game
{
    public class PitcherBT : PlayerBT
    {
        /// <summary>
        /// Each value indexes eVariableNames, so both lists must stay in the same order. For
        /// example, PitchData is 4 and selects the fifth name.
        /// </summary>
        public enum eVariableNameIndex
        {
            WaitTimeBeforeMove,
            WaitTimeBeforePitching,
            ReadyToPitch,
            ReadyToPickOff,
            PitchData,
            StartPitch,
            PitchComplete,
            IsComebacker,
            SetIdle
        }

        private string[] eVariableNames = new string[]
        {
            "WaitTimeBeforeMove",
            "WaitTimeBeforePitching",
            "ReadyToPitch",
            "ReadyToPickOff",
            "PitchData",
            "StartPitch",
            "PitchComplete",
            "IsComebacker",
            "SetIdle"
        };

        public override eBTType BTType
        {
            get { return eBTType.Pitcher; }
        }

        public override void OnAwake()
        {
            base.OnAwake();

        }

        /// <summary>
        /// Clears the start, ready, pickoff, idle and comebacker flags and zeroes both wait times.
        /// PitchData and PitchComplete are left as they are. The animation tasks are reset only if
        /// the tree has them, and PlayerBT.Reset runs last.
        /// </summary>
        public override void Reset()
        {
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.StartPitch], false);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.ReadyToPickOff], false);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.ReadyToPitch], false);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.SetIdle], false);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.IsComebacker], false);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.WaitTimeBeforeMove], 0.0f);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.WaitTimeBeforePitching], 0.0f);

            ThrowAnimAction throwAnimActionTask = FindTask<ThrowAnimAction>();
            if (throwAnimActionTask != null)
            {
                throwAnimActionTask.Reset();
            }

            PitchAnimAction pitchAnimActionTask = FindTask<PitchAnimAction>();
            if (pitchAnimActionTask != null)
            {
                pitchAnimActionTask.Reset();
            }

            PitcherComebackerAnimAction pitcherComebackerAnimActionTask = FindTask<PitcherComebackerAnimAction>();
            if (pitcherComebackerAnimActionTask != null)
            {
                pitcherComebackerAnimActionTask.Reset();
            }

            base.Reset();
        }

        /// <summary>
        /// This only forwards to SetMovementToPosition, which also switches MovementType to
        /// Position.
        /// </summary>
        public void SetPitcherTargetPosition(Vector3 pitcherTarget)
        {
            SetMovementToPosition(pitcherTarget);
        }

        /// <summary>
        /// There is no null check: the tree must define PitchData as a SharedPitchData, or the cast
        /// or the Value read throws.
        /// </summary>
        public PitchData GetPitchData()
        {
            SharedPitchData blendedValue = (SharedPitchData)GetVariable(eVariableNames[(int)eVariableNameIndex.PitchData]);
            return blendedValue.Value;
        }

        public void SetPitchData(PitchData pitchData)
        {
            SharedPitchData blendedValue = new SharedPitchData();
            blendedValue.SetValue(pitchData);
            SetVariable(eVariableNames[(int)eVariableNameIndex.PitchData], blendedValue);
        }

        public void SetTimeBeforeMove(float value)
        {
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.WaitTimeBeforeMove], value);
        }

        public void SetTimeBeforePitch(float value)
        {
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.WaitTimeBeforePitching], value);
        }

        public void SetReadyToPitch(bool value)
        {
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.ReadyToPitch], value);
        }

        public void SetReadyToPickOff(bool value)
        {
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.ReadyToPickOff], value);
        }

        /// <summary>
        /// Unlike Reset, this sets SetIdle to true and keeps the wait times and the comebacker
        /// flag. Its base.Reset call goes straight to PlayerBT.Reset, so this class's
        /// animation-task resets are skipped.
        /// </summary>
        public void ResetPitcher()
        {
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.StartPitch], false);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.ReadyToPickOff], false);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.ReadyToPitch], false);
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.SetIdle], true);

            base.Reset();
        }

        /// <summary>
        /// Sets StartPitch; Reset and ResetPitcher both clear it again.
        /// </summary>
        public void EnablePitchingBehavior()
        {
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.StartPitch], true);
        }

        /// <summary>
        /// This class only reads PitchComplete and never writes it.
        /// </summary>
        public bool IsPitchComplete()
        {
            SharedBool blendedValue = (SharedBool)GetVariable(eVariableNames[(int)eVariableNameIndex.PitchComplete]);
            return blendedValue.Value;
        }

        /// <summary>
        /// Within this class, only Reset sets the flag back to false.
        /// </summary>
        public void SetIsComebacker()
        {
            SetVariableValue(eVariableNames[(int)eVariableNameIndex.IsComebacker], true);
        }

        public bool IsComebacker()
        {
            SharedBool blendedValue = (SharedBool)GetVariable(eVariableNames[(int)eVariableNameIndex.IsComebacker]);
            return blendedValue.Value;
        }
    }
}
