/*
 * Collects the animator parameter, state and tag hashes the game drives, and maps each AnimType to
 * the AnimData used to play it. Every hash comes from Mecanim.StringToHash, so initializing this
 * class also records each name in Mecanim's hash-to-name table. Static initializers run in textual
 * order: the hashes are assigned before _animData is built from them, and _preTagAnimationTimes is
 * filled before its maximum is taken. GetAnimData and GetPreTagAnimationTime are plain table
 * lookups.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{
    public static class DefAnimHelper
    {
        /// <summary>
        /// Keys for _animData. Values start at 0 and rise by one in declaration order, and every
        /// member has an entry in the table.
        /// </summary>
        public enum AnimType
        {
            IdleState = 0,
            PitcherIdleState,
            PitcherIdleStretchState,
            CatcherIdleState,
            LocomotionState,
            LocomotionStateInstant,
            LoadedLocomotionState,
            Throw,
            ThrowAnyState,
            Catch,
            MissCatch,
            Tag,
            TagAbsorb,
            TagInterrupt,
            TagAbsorbInterrupt,
            Pitch,
            Pickoff,
            CatcherGetUp,
            HardTurn,
            WallCatch,
            Barehand,
            FakeThrow,
            TankTurn,
        }

        /// <summary>
        /// A layer name kept as a plain string; unlike the fields below, it is not turned into a
        /// hash.
        /// </summary>
        public const string SHUFFLE_STEP_LAYER_NAME = "FlyBallLayer";

        // States
        public static readonly int LocomotionStateHash              = Mecanim.StringToHash("Base Layer.Locomotion");
        /// <summary>
        /// Names with the "Base Layer." prefix are full state paths, so these hashes compare
        /// against a state's full path hash rather than its short name hash. Nested paths such as
        /// Base Layer.Pitcher.PitcherIdle also include the sub-state machine name.
        /// </summary>
        public static readonly int LoadedLocomotionStateHash        = Mecanim.StringToHash("Base Layer.LoadedLocomotion");
        public static readonly int PitcherIdleStateHash             = Mecanim.StringToHash("Base Layer.Pitcher.PitcherIdle");
        public static readonly int PitcherIdleStretchStateHash      = Mecanim.StringToHash("Base Layer.Pitcher.PitcherIdle_Stretch");
        public static readonly int CatcherIdleStateHash             = Mecanim.StringToHash("Base Layer.Catcher.CatcherIdle");

        /// <summary>
        /// Hashes of bare names with no layer path. Lacking the prefix, they cannot equal full path
        /// hashes like the ones above.
        /// </summary>
        public static readonly int RunningStateTagHash              = Mecanim.StringToHash("Running");
        public static readonly int CatcherGetUpHash                 = Mecanim.StringToHash("CatcherGetUp");
        public static readonly int CatchRootMotionHash              = Mecanim.StringToHash("Catch_RootMotion");
        public static readonly int HardTurnTagHash                  = Mecanim.StringToHash("HardTurn");
        public static readonly int ThrowingTagHash                  = Mecanim.StringToHash("Throwing");
        public static readonly int TaggingTagHash                   = Mecanim.StringToHash("Tagging");
        public static readonly int PostPitchIdleTagHash             = Mecanim.StringToHash("PostPitchIdle");
        public static readonly int TankTurnHash                     = Mecanim.StringToHash("TankTurn");

        // Global
        public static readonly int RightHandedHash                  = Mecanim.StringToHash("bRightHanded");

        // Pitch
        public static readonly int PitchStaminaHash                 = Mecanim.StringToHash("stamina");
        public static readonly int IsPitchHash                      = Mecanim.StringToHash("isPitch");
        public static readonly int PitchTypeHash                    = Mecanim.StringToHash("pitchType");
        public static readonly int IsPickoffHash                    = Mecanim.StringToHash("isPickoff");
        public static readonly int PickoffTargetHash                = Mecanim.StringToHash("pickoffTarget");

        // Catch
        public static readonly int CatchHeightHash                  = Mecanim.StringToHash("catchHeight");
        public static readonly int CatchSideHash                    = Mecanim.StringToHash("catchSide");
        public static readonly int CatchTypeHash                    = Mecanim.StringToHash("catchType");

        // Throw
        public static readonly int ThrowDistanceHash                = Mecanim.StringToHash("throwDistance");
        public static readonly int ThrowAngleHash                   = Mecanim.StringToHash("throwAngle");

        // Tag
        public static readonly int TagHeightHash                    = Mecanim.StringToHash("tagHeight");

        // Other
        public static readonly int TurnAngleHash                    = Mecanim.StringToHash("turnAngle");
        /// <summary>
        /// HardTurnHash and IsHardTurn below both hash "hardTurn", so they hold the same int; the
        /// HardTurn entry in _animData uses IsHardTurn. HardTurnTagHash hashes "HardTurn", and
        /// because the case differs it yields a different value.
        /// </summary>
        public static readonly int HardTurnHash                     = Mecanim.StringToHash("hardTurn");
        public static readonly int IdleTypeHash                     = Mecanim.StringToHash("idle");
        
        // Triggers
        public static readonly int IsThrowHash                      = Mecanim.StringToHash("isThrow");
        /// <summary>
        /// The parameter hashes the _animData table pairs with true, together with the pitch,
        /// pickoff and other is-named hashes.
        /// </summary>
        public static readonly int IsThrowAnyStateHash              = Mecanim.StringToHash("isThrowAnyState");
        public static readonly int IsCatchHash                      = Mecanim.StringToHash("isCatch");
        public static readonly int IsMissCatchHash                  = Mecanim.StringToHash("isMissCatch");
        public static readonly int IsTagHash                        = Mecanim.StringToHash("isTag");
        public static readonly int IsTagAbsorbHash                  = Mecanim.StringToHash("isTagAbsorb");
        public static readonly int IsTagInterruptHash               = Mecanim.StringToHash("isTagInterrupt");
        public static readonly int IsTagAbsorbInterruptHash         = Mecanim.StringToHash("isTagAbsorbInterrupt");

        // Pre Tag
        public static readonly int CatchSideBlendHash               = Mecanim.StringToHash("catchSideBlend");

        // Can throw hash
        public static readonly int bHasBallHash                     = Mecanim.StringToHash("bHasBall");
        public static readonly int IsCatcherGetUp                   = Mecanim.StringToHash("isCatcherGetUp");

        /// <summary>
        /// iWindupHash is registered here but has no AnimType entry in _animData.
        /// </summary>
        public static readonly int iWindupHash                      = Mecanim.StringToHash("iWindup");
        public static readonly int IsHardTurn                       = Mecanim.StringToHash("hardTurn");

        // FlyBall
        public static readonly int FlyBallXHash                     = Mecanim.StringToHash("flyBallX");
        public static readonly int FlyBallYHash                     = Mecanim.StringToHash("flyBallY");
        public static readonly int ComebackerHash                   = Mecanim.StringToHash("iComebacker");

        public static readonly int WallHeight = Mecanim.StringToHash("iWallHeight");
        public static readonly int WallDistance = Mecanim.StringToHash("iWallDistance");
        public static readonly int WallCatchSide = Mecanim.StringToHash("iWallCatchSide");
        public static readonly int IsWallCatchHash = Mecanim.StringToHash("isWallCatch");
        public static readonly int IsBarehand = Mecanim.StringToHash("isBarehand");
        public static readonly int IsFakeThrow = Mecanim.StringToHash("isFakeThrow");
        public static readonly int iRandomFakeThrow = Mecanim.StringToHash("iRandomFakeThrow");

        public static readonly int IsTurning = Mecanim.StringToHash("isTurning");
        public static readonly int iTurnAngle = Mecanim.StringToHash("iTurnAngle");

        /// <summary>
        /// Hashes the name "turn", not "isTankTurn"; the TankTurn entry uses it.
        /// </summary>
        public static readonly int IsTankTurn = Mecanim.StringToHash("turn");

        /// <summary>
        /// One entry per AnimType. The seven entries from IdleState to LoadedLocomotionState pass a
        /// full-path state hash and false; every other entry passes a parameter hash such as
        /// IsThrowHash or IsPitchHash, together with true and 0. IdleState and LocomotionState hold
        /// equal values, and LocomotionStateInstant differs from them only by 0f in place of 0.2f.
        /// Each AnimData is created once and stored here.
        /// </summary>
        private static Dictionary<AnimType, AnimData> _animData = new Dictionary<AnimType, AnimData>
        {
            { AnimType.IdleState,               new AnimData( LocomotionStateHash,      false, 0.2f )   },
            { AnimType.PitcherIdleState,        new AnimData( PitcherIdleStateHash,     false, 0.0f)    },
            { AnimType.PitcherIdleStretchState, new AnimData( PitcherIdleStretchStateHash, false, 0.0f) },
            { AnimType.CatcherIdleState,        new AnimData( CatcherIdleStateHash,     false, 0.2f )   },
            { AnimType.LocomotionState,         new AnimData( LocomotionStateHash,      false, 0.2f )   },
            { AnimType.LocomotionStateInstant,  new AnimData( LocomotionStateHash,      false, 0f )     },
            { AnimType.LoadedLocomotionState,   new AnimData( LoadedLocomotionStateHash,false, 0.2f )   },
            { AnimType.Throw,                   new AnimData( IsThrowHash,              true, 0f )      },
            { AnimType.ThrowAnyState,           new AnimData( IsThrowAnyStateHash,      true, 0f )      },
            { AnimType.Catch,                   new AnimData( IsCatchHash,              true, 0f )      },
            { AnimType.MissCatch,               new AnimData( IsMissCatchHash,          true, 0f )      },
            { AnimType.Tag,                     new AnimData( IsTagHash,                true, 0f )      },
            { AnimType.TagAbsorb,               new AnimData( IsTagAbsorbHash,          true, 0f )      },
            { AnimType.TagInterrupt,            new AnimData( IsTagInterruptHash,       true, 0f )      },
            { AnimType.TagAbsorbInterrupt,      new AnimData( IsTagAbsorbInterruptHash, true, 0f )      },
            { AnimType.Pitch,                   new AnimData( IsPitchHash,              true, 0f )      },
            { AnimType.Pickoff,                 new AnimData( IsPickoffHash,            true, 0f )      },
            { AnimType.CatcherGetUp,            new AnimData( IsCatcherGetUp,            true, 0f )      },
            { AnimType.HardTurn,                new AnimData( IsHardTurn,                true, 0f )      },
            { AnimType.WallCatch,               new AnimData( IsWallCatchHash,                true, 0f )      },
            { AnimType.Barehand,                new AnimData( IsBarehand,                true, 0f )      },
            { AnimType.FakeThrow,               new AnimData( IsFakeThrow,               true, 0f )      },
            { AnimType.TankTurn,                new AnimData( IsTankTurn,                true, 0f )      }
        };

        /// <summary>
        /// Returns the stored AnimData for type, the same object on every call. Every AnimType
        /// member has an entry, so null comes back only for an int cast to AnimType outside 0..22.
        /// </summary>
        public static AnimData GetAnimData( AnimType type )
        {
            AnimData data;
            if(!_animData.TryGetValue(type, out data))
            {
                data = null;
            }
            return data;
        }

        /// <summary>
        /// Indexed by the tag height's int value: 0 gives 0.22 and 1 gives 0.12.
        /// </summary>
        private static readonly float[] _preTagAnimationTimes = new[] { 0.22f, 0.12f };
        /// <summary>
        /// Must stay declared after _preTagAnimationTimes: static initializers run in order, and
        /// with the array still null Max would throw. It evaluates to 0.22, the larger entry.
        /// </summary>
        public static readonly float MaxPreTagAnimationTime = _preTagAnimationTimes.Cast<float>().Max();
        /// <summary>
        /// Only height selects the entry; the tag type does not affect the result. A height whose
        /// int value lies outside 0..1 throws IndexOutOfRangeException.
        /// </summary>
        public static float GetPreTagAnimationTime(eTagType type, eTagHeight height)
        {
            return _preTagAnimationTimes[(int)height];
        }

    }
}
