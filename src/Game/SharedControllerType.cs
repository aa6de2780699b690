using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding which movement controller a task toggles.
	/// </summary>
	[System.Serializable]
	public class SharedControllerType : SharedVariable<eControllerType>
	{
	}
}
