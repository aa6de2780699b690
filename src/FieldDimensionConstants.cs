using System;
using UnityEngine;

public class FieldDimensionConstants : ScriptableObject
{
	#region Variables

	/// <summary>
	/// Batter boxes constants.
	/// </summary>
	[SerializeField]
	private BatterBoxesConstants _batterBoxes;

	/// <summary>
	/// Bases constants.
	/// </summary>
	[SerializeField]
	private BaseConstants _bases;

	#endregion

	#region Properties

	/// <summary>
	/// Batter boxes constants.
	/// </summary>
	/// <value>The batter boxes.</value>
	public BatterBoxesConstants BatterBoxes { get { return _batterBoxes; } }

	/// <summary>
	/// Base constants.
	/// </summary>
	/// <value>The bases.</value>
	public BaseConstants Bases { get { return _bases; } }

	#endregion

	#region BatterBoxesConstants class

	[Serializable]
	public class BatterBoxesConstants
	{
		/// <summary>
		/// No code default, so the offset is zero unless set in the asset.
		/// </summary>
		[SerializeField]
		private float _verticalOffset;
		#region Variables
        /// <summary>
        /// Width of the box
        /// </summary>
		[SerializeField]
		private float _width = 2.4f;

        /// <summary>
        /// Length of the box.
        /// </summary>
		[SerializeField]
		private float _length = 2f;

		/// <summary>
		/// Distance to home is kept with the box sizes in the same serialized group.
		/// </summary>
		[SerializeField]
		private float _distanceToHome = 23f;
		#endregion

		#region Properties

		public float Width { get { return _width; } }
		public float Length { get { return _length; } }
        public float DistanceToHome { get { return _distanceToHome; } }
		public float VerticalOffset { get { return _verticalOffset; } }

		#endregion
	}

	#endregion

	#region BaseConstants class

	[Serializable]
	public class BaseConstants
	{
		#region Variables

		/// <summary>
		/// Only the home width is defined in the base constants.
		/// </summary>
		[SerializeField]
		private float _homeWidth = 8.5f;

		#endregion

		#region Properties

		public float HomeWidth { get { return _homeWidth; } }

		#endregion
	}

	#endregion
}
