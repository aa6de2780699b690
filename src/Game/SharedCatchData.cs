using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding the catch a fielder is going for (null when none).
	/// </summary>
	[System.Serializable]
	public class SharedCatchData : SharedVariable<CatchData>
	{
	}
}
