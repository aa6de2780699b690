using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// The list of levels the level loader can load, read from Resources under the type's full
	/// name: each level is loaded as its layers (scenes), each level and layer marked for the
	/// build platforms it belongs to.
	/// </summary>
	public class BuildTargets : ScriptableObject
	{
		/// <summary>
		/// Index into the Platforms flags of levels and layers.
		/// </summary>
		public enum Platform
		{
			Android
		}

		[Serializable]
		public class Layer
		{
			/// <summary>
			/// The scene loaded for this layer.
			/// </summary>
			public string Name;

			public bool[] Platforms;
		}

		[Serializable]
		public class Level
		{
			/// <summary>
			/// The level's path; its file name is the level name.
			/// </summary>
			public string Path;

			public bool[] Platforms;

			public List<Layer> Layers;
		}

		public List<Level> LevelList;
	}
}
