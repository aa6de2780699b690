using UnityEngine;

namespace Game
{
	/// <summary>
	/// One uniform entry of the team selection carousel: its position in the team's list, the
	/// uniform it stands for, its caption and the picture shown for it.
	/// </summary>
	public class UniformSelectionData
	{
		/// <summary>
		/// Position in the team's uniform list: home is 0, away is 1, alternates follow.
		/// </summary>
		public int Id { get; set; }
		public eUniform Uniform { get; set; }
		public string Label { get; set; }
		public Texture2D UniformTexture2D { get; set; }
		public bool IsLocked { get; set; }

		public UniformSelectionData()
		{
		}

		public UniformSelectionData(int id, eUniform uniform, string label)
		{
			Id = id;
			Uniform = uniform;
			Label = label;
		}
	}
}
