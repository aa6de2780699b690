using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding the throw a fielder is to make (null when none).
	/// </summary>
	[System.Serializable]
	public class SharedThrowData : SharedVariable<ThrowData>
	{
	}
}
