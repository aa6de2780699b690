using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding a fielder's role in the play.
	/// </summary>
	[System.Serializable]
	public class SharedRole : SharedVariable<eRole>
	{
	}
}
