/*
 * Maps batter and runner animation cases to AnimData holding precomputed animator hashes. Hashes
 * for full state paths, state tags and parameter names are computed once as static fields. The
 * _animData table pairs each AnimType with one of them, and GetAnimData looks that table up. The
 * three batting methods instead build a new AnimData on each call, picking a state hash from small
 * arrays by batting height and, for idle, also by stance. Entries that name a state carry
 * IsTransition false and a blend time; entries that name a parameter carry IsTransition true and
 * zero blend time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public static class OffAnimHelper
    {
        /// <summary>
        /// Keys of _animData: members ending in State resolve to state-path hashes, and the rest
        /// resolve to parameter-name hashes.
        /// </summary>
        public enum AnimType
        {
            /// <summary>
            /// Resolves to the same state hash and 0.2 blend time as LocomotionState.
            /// </summary>
            IdleState,
            LocomotionState,
            /// <summary>
            /// Same state as LocomotionState, but with a blend time of 0.0 instead of 0.2.
            /// </summary>
            LocomotionStateInstant,
            CasualLocomotionState,
            SwingState,
            SwingStateFromIdle,
            LoadSwingState,
            AtBaseIdleState,
            LeadoffIdleState,
            Slide,
            ChangeDirection,
            LoadSwing,
            LoadToIdle,
            SwingToRun,
            HitByPitch,
            HitByPitchWalk,
            ExitBunt,
            Walk,
            NoDoubterHR,
            StrikeOut,
            ApproachBase,
            OverrunContinueL,
            OverrunContinueR,
            RunnerOut,
            ApproachBaseInterrupt,
        }

        /// <summary>
        /// Full state-path hashes for runner states. _animData below reads these fields, and C#
        /// runs static field initializers in textual order, so a table placed above them would
        /// capture zeros.
        /// </summary>
        public static readonly int LocomotionStateHash = Mecanim.StringToHash("Base Layer.BaseRunner.runnerLocomotion");
        public static readonly int CasualLocoStateHash = Mecanim.StringToHash("Base Layer.BaseRunner.CasualLocomotion");
        public static readonly int OverrunStateHash = Mecanim.StringToHash("Base Layer.BaseRunner.ApproachBase.OverrunBaseReturn_01");
        public static readonly int AtBaseIdleStateHash = Mecanim.StringToHash("Base Layer.BaseRunner.LeadOffs.AtfBaseIdle");
        public static readonly int LeadoffIdleStateHash = Mecanim.StringToHash("Base Layer.BaseRunner.LeadOffs.LeadoffIdle");
        public static readonly int ToLeadoffStateHash = Mecanim.StringToHash("Base Layer.BaseRunner.LeadOffs.ToLeadOff");
        /// <summary>
        /// Tag hashes are built from the tag name alone, not a layer path, so one hash can match a
        /// whole group of tagged states.
        /// </summary>
        public static readonly int RunningStateTagHash = Mecanim.StringToHash("Running");
        public static readonly int ChangeDirectionTagHash = Mecanim.StringToHash("ChangeDirection");
        public static readonly int LeadoffRootMotionTagHash = Mecanim.StringToHash("Leadoff_RootMotion");
        public static readonly int LeadoffIdleTagHash = Mecanim.StringToHash("LeadoffIdle");
        public static readonly int OverrunTagHash = Mecanim.StringToHash("Overrun");
        public static readonly int ApproachBaseTagHash = Mecanim.StringToHash("ApproachBase");

        /// <summary>
        /// Batter idle stances form a grid of height (Tall, Mid, Low) by opening (Closed, middle,
        /// Open), with ExtremeOpen outside the grid; GetBattingIdleData indexes them.
        /// </summary>
        public static readonly int BattingStandTallOpenStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandTallOpen");
        public static readonly int BattingStandTallStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandTall");
        public static readonly int BattingStandTallClosedStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandTallClosed");
        public static readonly int BattingStandExtremeOpenStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandExtremeOpen");
        public static readonly int BattingStandMidOpenStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandMidOpen");
        public static readonly int BattingStandMidStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandMid");
        public static readonly int BattingStandMidClosedStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandMidClosed");
        public static readonly int BattingStandLowOpenStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandLowOpen");
        public static readonly int BattingStandLowStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandLow");
        public static readonly int BattingStandLowClosedStateHash = Mecanim.StringToHash("Base Layer.Batter.BattingStandLowClosed");
        public static readonly int SwingStateHash = Mecanim.StringToHash("Base Layer.Batter.Swing");
        public static readonly int LoadedStateHash = Mecanim.StringToHash("Base Layer.Batter.Loaded");
        public static readonly int TallToBuntStateHash = Mecanim.StringToHash("Base Layer.Batter.Bunting.TallToBunt");
        public static readonly int MidToBuntStateHash = Mecanim.StringToHash("Base Layer.Batter.Bunting.MidToBunt");
        public static readonly int LowToBuntStateHash = Mecanim.StringToHash("Base Layer.Batter.Bunting.LowToBunt");
        public static readonly int BuntingIdleStateHash = Mecanim.StringToHash("Base Layer.Batter.Bunting.BuntingIdle");
        public static readonly int CheckSwingTallStateHash = Mecanim.StringToHash("Base Layer.Batter.CheckSwing.CheckSwingTall");
        public static readonly int CheckSwingMidStateHash = Mecanim.StringToHash("Base Layer.Batter.CheckSwing.CheckSwingMid");
        public static readonly int CheckSwingLowStateHash = Mecanim.StringToHash("Base Layer.Batter.CheckSwing.CheckSwingLow");
        public static readonly int CheckSwingTagHash = Mecanim.StringToHash("CheckSwing");
        public static readonly int CanSwingTagHash = Mecanim.StringToHash("CanSwing");
        public static readonly int IsExitBuntHash = Mecanim.StringToHash("isExitBunt");

        /// <summary>
        /// Hashes of animator parameter names; apart from IsExitBuntHash above, every table entry
        /// with IsTransition true points at a hash from this group.
        /// </summary>
        public static readonly int IsHitByPitchHash = Mecanim.StringToHash("isHitByPitch");
        public static readonly int IsHitByPitchWalkHash = Mecanim.StringToHash("hitByPitchWalk");
        public static readonly int BattingHeightHash = Mecanim.StringToHash("battingHeight");
        public static readonly int BattingStanceHash = Mecanim.StringToHash("battingStance");
        public static readonly int RightHandedHash = Mecanim.StringToHash("bRightHanded");
        public static readonly int IsSlideHash = Mecanim.StringToHash("isSlide");
        public static readonly int SlideTypeHash = Mecanim.StringToHash("slideType");
        public static readonly int IsChangeDirectionHash = Mecanim.StringToHash("isChangeDirection");
        public static readonly int IsLoadSwingHash = Mecanim.StringToHash("isLoadSwing");
        public static readonly int IsLoadToIdleHash = Mecanim.StringToHash("IsToIdle");
        public static readonly int IsSwingToRunHash = Mecanim.StringToHash("isRun");
        public static readonly int IdleTypeHash = Mecanim.StringToHash("idle");
        public static readonly int IsIdleHash = Mecanim.StringToHash("isIdle");
        public static readonly int IsWalkHash = Mecanim.StringToHash("isWalk");
        public static readonly int IsNoDoubterHRHash = Mecanim.StringToHash("isHR");
        public static readonly int BuntAngleHash = Mecanim.StringToHash("buntAngle");
        public static readonly int OutCountHash = Mecanim.StringToHash("outCount");
        public static readonly int DugOutSideHash = Mecanim.StringToHash("dugoutSide");
        public static readonly int IsStrikeOutHash = Mecanim.StringToHash("isStrikeOut");
        public static readonly int BaseUrgencyHash = Mecanim.StringToHash("baseUrgency");
        public static readonly int IsApproachBaseHash = Mecanim.StringToHash("isApproachBase");
        public static readonly int ReturnToBaseHash = Mecanim.StringToHash("bReturnToBase");
        public static readonly int BaseIntHash = Mecanim.StringToHash("iBase");
        /// <summary>
        /// These two fields lack the Hash suffix but hold parameter-name hashes like their
        /// neighbours.
        /// </summary>
        public static readonly int IsOverrunContinueL = Mecanim.StringToHash("isOverrunContinueL");
        public static readonly int IsOverrunContinueR = Mecanim.StringToHash("isOverrunContinueR");
        public static readonly int LeadOffHash = Mecanim.StringToHash("iLeadOff");
        public static readonly int BuntExitTagHash = Mecanim.StringToHash("BuntExit");
        public static readonly int IsApproachBaseInterrupt = Mecanim.StringToHash("approachBaseInterrupt");

        /// <summary>
        /// Lookup table read by GetAnimData. Entries built with only a hash and true take the
        /// constructor's default blend time of 0.0. SwingState and SwingStateFromIdle hold
        /// identical data with a short 0.015 blend.
        /// </summary>
        public static Dictionary<AnimType, AnimData> _animData = new Dictionary<AnimType, AnimData>
        {
            {AnimType.IdleState, new AnimData(LocomotionStateHash, false, 0.2f) },
            {AnimType.LocomotionState, new AnimData(LocomotionStateHash, false, 0.2f) },
            {AnimType.LocomotionStateInstant, new AnimData(LocomotionStateHash, false, 0.0f) },
            {AnimType.CasualLocomotionState, new AnimData(CasualLocoStateHash, false, 0.2f) },
            {AnimType.SwingState, new AnimData(SwingStateHash, false, 0.015f) },
            {AnimType.SwingStateFromIdle, new AnimData(SwingStateHash, false, 0.015f) },
            {AnimType.LoadSwingState, new AnimData(LoadedStateHash, false, 0.3f) },
            {AnimType.AtBaseIdleState, new AnimData(AtBaseIdleStateHash, false, 0.0f) },
            {AnimType.LeadoffIdleState, new AnimData(LeadoffIdleStateHash, false, 0.0f) },
            {AnimType.Slide, new AnimData(IsSlideHash, true) },
            {AnimType.ChangeDirection, new AnimData(IsChangeDirectionHash, true) },
            {AnimType.LoadSwing, new AnimData(IsLoadSwingHash, true) },
            {AnimType.LoadToIdle, new AnimData(IsLoadToIdleHash, true) },
            {AnimType.ExitBunt, new AnimData(IsExitBuntHash, true) },
            {AnimType.SwingToRun, new AnimData(IsSwingToRunHash, true) },
            {AnimType.Walk, new AnimData(IsWalkHash, true) },
            {AnimType.NoDoubterHR, new AnimData(IsNoDoubterHRHash, true) },
            {AnimType.HitByPitch, new AnimData(IsHitByPitchHash, true) },
            {AnimType.HitByPitchWalk, new AnimData(IsHitByPitchWalkHash, true) },
            {AnimType.StrikeOut, new AnimData(IsStrikeOutHash, true) },
            {AnimType.ApproachBase, new AnimData(IsApproachBaseHash, true) },
            {AnimType.OverrunContinueL, new AnimData(IsOverrunContinueL, true) },
            {AnimType.OverrunContinueR, new AnimData(IsOverrunContinueR, true) },
            {AnimType.RunnerOut, new AnimData(IsStrikeOutHash, true) },
            {AnimType.ApproachBaseInterrupt, new AnimData(IsApproachBaseInterrupt, true) },
        };

        /// <summary>
        /// Returns the table entry for type, or null when the type has no row (for example an
        /// out-of-range cast value). Because AnimData is a class, callers receive the instance
        /// stored in the table, not a copy.
        /// </summary>
        public static AnimData GetAnimData(AnimType type)
        {
            AnimData ret;
            if(!_animData.TryGetValue(type, out ret))
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Builds a new AnimData for the batter's idle stance, always with IsTransition false.
        /// </summary>
        public static AnimData GetBattingIdleData(eBattingHeight height, eBattingStance stance)
        {
            int hash = 0;
            float blendTime = 0.0f;

			// ExtremeOpen has its own state and a longer 0.4 blend. It is handled before indexing,
			// so it never reaches the grid arithmetic.
			if(stance == eBattingStance.ExtremeOpen)
			{
				hash = BattingStandExtremeOpenStateHash;
                blendTime = 0.4f;
			}
			else
			{
                // Rows are heights and columns are stances, flattened row-major to match idx
                // below; reordering the array changes which state each height and stance pair
                // selects.
                int[] hashes = {
                    BattingStandTallClosedStateHash, BattingStandTallStateHash, BattingStandTallOpenStateHash,
                    BattingStandMidClosedStateHash, BattingStandMidStateHash, BattingStandMidOpenStateHash,
                    BattingStandLowClosedStateHash, BattingStandLowStateHash, BattingStandLowOpenStateHash };
                // Parallel to hashes, with one blend time per cell; every cell currently holds
                // 0.3.
                float[] blendTimes = {
                    0.3f, 0.3f, 0.3f,
                    0.3f, 0.3f, 0.3f,
                    0.3f, 0.3f, 0.3f };

                // Row-major index: for height cast to 1 and stance cast to 2, idx = 1*3 + 2 = 5,
                // which selects BattingStandMidOpenStateHash. Both casts must lie in 0..2. A
                // stance of 3 with height 0 lands on cell 3 in the next row, and any idx outside
                // 0..8 throws IndexOutOfRangeException.
                int idx = (int)height * 3 + (int)stance;
                hash = hashes[idx];
                blendTime = blendTimes[idx];
			}

            return new AnimData(hash, false, blendTime);
        }

        public static AnimData GetBuntData(eBattingHeight height)
        {
            int[] hashes = {
                TallToBuntStateHash, MidToBuntStateHash, LowToBuntStateHash };
            float[] blendTimes = {
                0.01f, 0.01f, 0.01f };

            // Height cast to 0, 1 or 2 selects the Tall, Mid or Low bunt entry state with a 0.01
            // blend. Any other value throws IndexOutOfRangeException.
            return new AnimData(hashes[(int)height], false, blendTimes[(int)height]);
        }

        public static AnimData GetCheckSwingData(eBattingHeight height)
        {
            int[] hashes = {
                CheckSwingTallStateHash, CheckSwingMidStateHash, CheckSwingLowStateHash };

            // Check-swing states use the same Tall, Mid, Low order as the other helpers and are
            // entered with zero blend time.
            return new AnimData(hashes[(int)height], false, 0.0f);
        }
    }
}
