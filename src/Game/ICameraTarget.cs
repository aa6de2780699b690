using UnityEngine;
namespace Game
{
	/// <summary>
	/// Camera target with a position, a validity flag and a Destroy call.
	/// </summary>
	public interface ICameraTarget
	{
		Vector3 Position { get; }

		bool Valid { get; }

		void Destroy();
	}
}
