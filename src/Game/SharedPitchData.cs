using BehaviorDesigner.Runtime;

namespace Game
{
	/// <summary>
	/// Behaviour-tree variable holding the pitch a pitcher is to throw.
	/// </summary>
	[System.Serializable]
	public class SharedPitchData : SharedVariable<PitchData>
	{
	}
}
