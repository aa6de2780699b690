using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding the tag a fielder is to make (null when none).
	/// </summary>
	[System.Serializable]
	public class SharedTagData : SharedVariable<TagData>
	{
	}
}
