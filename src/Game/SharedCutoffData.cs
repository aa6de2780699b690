using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding a cutoff fielder's data (null when none).
	/// </summary>
	[System.Serializable]
	public class SharedCutoffData : SharedVariable<CutoffData>
	{
	}
}
