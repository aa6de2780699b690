using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding how a player's movement target is given.
	/// </summary>
	[System.Serializable]
	public class SharedMovementType : SharedVariable<eMovementType>
	{
	}
}
