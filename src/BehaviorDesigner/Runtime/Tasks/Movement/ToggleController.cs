/*
 * Switches the fielder's NavMeshAgent and CharacterController on or off according to a shared
 * controller type and enable flag, then succeeds at once. OnAwake caches both components from the
 * fielder. Each enable helper acts only when the state actually changes, and first sends the
 * fielder's movement values to the behavior tree or the movement manager. With All, both
 * components follow the flag; with Ai or User, one follows it and the other gets the opposite.
 */
using BehaviorDesigner.Runtime.Tasks;
using Game;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
	/// <summary>
	/// This task will be used to enable and disable the NavMesh system for the AI
	/// This is because we may have to play animation that will smoothen the motion with the result of the CC
	/// </summary>
	[TaskDescription("Toggle the CharacterController or NavMeshAgent based (IsAI)")]
	[TaskCategory("Fielder/Movement")]
	public class ToggleController : AbstractFielderAction
	{
		[Tooltip("Controller type selection")]
		public SharedControllerType controllerType;

		[Tooltip("Enable or not")]
		public SharedBool isEnable;

        private NavMeshAgent navMeshAgent;
        private CharacterController characterController;

		public override void OnAwake()
		{
            base.OnAwake();
            navMeshAgent = _fielder.GetComponent<NavMeshAgent>();
            characterController = _fielder.GetComponent<CharacterController>();
        }

        private void EnableNavMeshAgent(bool value)
        {
            // Skipping when the component is already in the requested state keeps the movement
            // values from being resent every frame this task runs.
            if (navMeshAgent.enabled != value)
            {
                _fielder.SendMovementValuesToBehaviorTree();
                navMeshAgent.enabled = value;
            }
        }

        private void EnableCharaterController(bool value)
        {
            if (characterController.enabled != value)
            {
                _fielder.SendMovementValuesToMovementManager();
                characterController.enabled = value;
            }
        }

        public override TaskStatus OnUpdate()
		{
            if(controllerType.Value == eControllerType.All)
            {
                EnableNavMeshAgent(isEnable.Value);
                EnableCharaterController(isEnable.Value);
            }
            else if(controllerType.Value == eControllerType.Ai)
            {
                // With Ai, isEnable true turns the agent on and the character controller off, and
                // false does the reverse, so exactly one of them is enabled.
                EnableNavMeshAgent(isEnable.Value);
                EnableCharaterController(!isEnable.Value);
            }
            else if(controllerType.Value == eControllerType.User)
            {
                // User mirrors Ai: isEnable true leaves only the character controller enabled.
                EnableNavMeshAgent(!isEnable.Value);
                EnableCharaterController(isEnable.Value);
            }

			// Success is returned for every type; None, the value set by OnReset, touches neither
			// component.
			return TaskStatus.Success;
		}

		public override void OnReset()
		{
			base.OnReset();

			controllerType.SetValue(eControllerType.None);
			isEnable = false;
		}
	}
}
