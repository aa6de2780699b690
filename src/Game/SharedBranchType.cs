using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding the branch of the tree a player is running.
	/// </summary>
	[System.Serializable]
	public class SharedBranchType : SharedVariable<eBTBranchType>
	{
	}
}
