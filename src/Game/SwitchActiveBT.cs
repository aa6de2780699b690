using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Disables the currently active BT and sets the target one active.
	/// </summary>
	[TaskDescription("Disables the currently active BT and sets the target one active.")]
	[TaskCategory("Character/Actions")]
	public class SwitchActiveBT : AbstractCharacterAction
	{
		[SerializeField]
		private eBTType _targetBT;

		/// <summary>
		/// Method run only one time when the state is executed.
		/// </summary>
		public override void OnStart()
		{
			// Enables the target tree, passing along whether this character is AI controlled.
			base.OnUpdate();

			_character.EnableBT(_targetBT, _character.IsAIControlled());
		}
	}
}
