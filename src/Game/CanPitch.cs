/*
 * Behavior tree check for the pitcher that succeeds only when no blade screen wipe is running and
 * the pitcher tree's StartPitch variable holds true, failing otherwise.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Returns Success if Can Pitch
    /// </summary>
    [TaskCategory("Pitcher/Actions")]
	[TaskDescription("Check if the blades are open")]
    public class CanPitch : AbstractFielderAction
    {
        SharedBool ready;

		public override void OnStart()
        {
			base.OnStart();

            // Fetched once per task start; OnUpdate reads its current value each tick.
            ready = (SharedBool)_fielder.PitcherBT.GetVariable( PitcherBT.eVariableNameIndex.StartPitch.ToString() );
        }
        
        public override TaskStatus OnUpdate()
        {
            // Return success when Can Pitch.
            if(ManagerSingleton<BladeScreenWipe>.Instance.CurrentState == BladeScreenWipe.eWipeState.None && ready.GetValue() != null && (bool)ready.GetValue())
            { return TaskStatus.Success; }

            return TaskStatus.Failure;
        }
    }
}
