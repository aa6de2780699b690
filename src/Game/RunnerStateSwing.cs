/*
 * Plays the batter's swing or bunt as a batting state and drives a BattingSimulation of the
 * matching swing type. In() creates the simulation with the offense user's batting difficulty,
 * starts the animation, initializes the swing and subscribes BatLogic to
 * SimulationManager.OnBatLogic; Out() and OnDestroy remove it. Each BatLogic call runs transitions
 * first. After a fair hit it sends the runner to the next base once; otherwise it updates the bunt
 * aim or swing time and advances the simulation, which reports a hit by returning true.
 */
using Game.debug;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class RunnerStateSwing : RunnerStateBatting
    {
        private bool _runCommandSent;

        private BattingSimulation _batSimulation;

        public RunnerStateSwing()
        {
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public override bool In()
        {
            // With PauseOnSwing set, Debug.Break pauses the Unity editor when the swing starts.
            if (ManagerSingleton<BallGameModel>.Instance.BatConstants.PauseOnSwing)
            {
                Debug.Break();
            }
            Runner.ClearHitByPitch();
            _runCommandSent = false;
            Runner.EnableBat(true);
            User userOffense = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense();
            // The CPU difficulty option is converted with a flag saying whether the offense device
            // is AI.
            BattingDifficulty battingDifficulty = userOffense.Options.CpuDifficulty.ToBattingDifficulty(userOffense.Device == Device.Ai);

            if (!Runner.IsBunting)
            {
                // A fresh hit-info object is created for each swing; BatLogic passes it to
                // UpdateSimulation.
                Singleton<DebugInfo>.Instance.BattingInfo.BatHitInfo = new SwingHitInfo();
                _batSimulation = new BattingSimulation(Baseball, Runner, BatConstants.SwingType.Swing, battingDifficulty);

                // A swing from the loaded stance uses SwingState; from any other state it uses the
                // from-idle variant.
                bool isSwingLoaded = Runner.Mecanim.Animator.GetCurrentAnimatorStateInfo(0).fullPathHash == OffAnimHelper.LoadedStateHash;
                if (isSwingLoaded)
                    Runner.PlayAnim(OffAnimHelper.AnimType.SwingState);
                else
                    Runner.PlayAnim(OffAnimHelper.AnimType.SwingStateFromIdle);
            }
            else
            {
                Singleton<DebugInfo>.Instance.BattingInfo.BatHitInfo = new BuntHitInfo();
                _batSimulation = new BattingSimulation(Baseball, Runner, BatConstants.SwingType.Bunt, battingDifficulty);

                // The bunt animation is picked from the player's batting height.
                AnimData buntData = OffAnimHelper.GetBuntData(Runner.PlayerData.BattingHeight);
                Runner.PlayAnim(buntData);
            }

            // Called once, after the simulation and animation are set up and before BatLogic
            // starts advancing it.
            _batSimulation.InitializeSwing();
            Runner.StatusFlags.SetFlag(1);
            if (ManagerSingleton<ReplayManager>.Instance != null)
            {
                if (Runner.IsBunting)
                {
                    ManagerSingleton<ReplayManager>.Instance.AddRunnerRecord(Runner, ReplayManager.PlayerActionType.Bunt);
                }
                else
                {
                    ManagerSingleton<ReplayManager>.Instance.AddRunnerRecord(Runner, ReplayManager.PlayerActionType.Swing);
                }
            }
            // Each In() adds one handler, and the matching Out() removes it.
            ManagerSingleton<SimulationManager>.Instance.OnBatLogic += BatLogic;

            return true;
        }

        public void BatLogic()
        {
            if (GetSM().ExecuteTransitions())
            {
                return;
            }
            if (ManagerSingleton<BallGameModel>.Instance.Baseball.IsHit)
            {
                // _runCommandSent makes RunToNextBase happen at most once per swing. A foul or
                // possible foul tip sends no command. Either way, once the ball is hit the
                // simulation is no longer updated.
                if (!_runCommandSent && !ManagerSingleton<BallGameModel>.Instance.IsBallFoul && !ManagerSingleton<BallGameModel>.Instance.IsFoulTipOrPossibleFoulTip)
                {
                    _runCommandSent = true;
                    Runner.RunToNextBase();
                }
                return;
            }
            // While BattingState is Bunting, each call assigns a new UpToBat action and skips the
            // simulation.
            if (Runner.BattingState == BattingState.Bunting)
            {
                Runner.CurrentAction = new UpToBat(Runner, eDefensePosition.ke_None, Runner.RunnerController);
                return;
            }
            if (Runner.IsBunting)
            {
                // The aim is the dot product of the stick direction with the strike zone's right
                // axis. Example: displacement along that axis gives 1, along the opposite axis -1,
                // and perpendicular 0.
                Vector3 aimDirection = Runner.BatterController.Displacement.normalized;

                float buntAiming = Vector3.Dot(aimDirection, ManagerSingleton<BallGameModel>.Instance.StrikeZoneCollider.transform.right);

                _batSimulation.SetBuntAiming(buntAiming);
                float buntAngle = GetBuntAngle();
                Runner.Mecanim.SetFloat(OffAnimHelper.BuntAngleHash, buntAngle);
            }
            else
            {
                _batSimulation.UpdateSwingTime(GetSM().DeltaTime);
            }
            // When UpdateSimulation returns true, a bunt sets its hit trigger, and PauseOnBallHit
            // can pause the editor.
            if (_batSimulation.UpdateSimulation(Singleton<DebugInfo>.Instance.BattingInfo.BatHitInfo))
            {
                if (Runner.IsBunting)
                {
                    Runner.SetBuntHitAnimTrigger();
                }
                if (ManagerSingleton<BallGameModel>.Instance.BatConstants.PauseOnBallHit)
                {
                    Debug.Break();
                }
            }
        }

        public override void Out()
        {
            ManagerSingleton<SimulationManager>.Instance.OnBatLogic -= BatLogic;
            Runner.StatusFlags.ClearFlag(1);
            Runner.Mecanim.SetFloat(OffAnimHelper.BuntAngleHash, 0f);
            // The load-swing trigger is reset only when a ball was pitched.
            if (ManagerSingleton<BallGameModel>.Instance.WasBallPitched)
            {
                Runner.Mecanim.ResetTrigger(OffAnimHelper.IsLoadSwingHash);
            }
            Runner.SwingInfo.IsSwinging = false;
        }

        protected virtual void OnDestroy()
        {
            // If the SimulationManager singleton is no longer valid, unsubscribing is skipped.
            if (!ManagerSingleton<SimulationManager>.IsValid())
            {
                return;
            }
            ManagerSingleton<SimulationManager>.Instance.OnBatLogic -= BatLogic;
        }

        private float GetBuntAngle()
        {
            // Left maps to 1, Right to -1 and any other direction to 0, and a left-handed batter
            // flips the sign. Example: a left-handed batter aiming Left gives -1.
            float single = 0f;
            if (_batSimulation.AimedHitDirection == HitDirection.Left)
            {
                single = 1f;
            }
            else if (_batSimulation.AimedHitDirection == HitDirection.Right)
            {
                single = -1f;
            }
            if (!ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded)
            {
                single *= -1f;
            }
            return single;
        }
    }
}
