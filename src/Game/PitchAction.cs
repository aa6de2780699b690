/*
 * Starts a pitch once when the task begins: reads the pitch data, starts it, announces it and
 * lowers stamina. Each update then succeeds.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
    [TaskDescription("Send the Pitch Started event")]
    [TaskCategory("Pitcher/Actions")]
    public class PitchAction : AbstractFielderAction
    {
        public override void OnStart()
        {
            base.OnStart();

            var pitchData = _fielder.PitcherBT.GetPitchData();
            _fielder.StartPitch(pitchData);
            ManagerSingleton<BallGameModel>.Instance.DispatchPitchStarted();
            _fielder.DecreaseStamina();
        }

        public override TaskStatus OnUpdate()
        {
            base.OnUpdate();

            return TaskStatus.Success;
        }
    }
}
