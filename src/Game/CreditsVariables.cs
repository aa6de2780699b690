/*
 * Holds the credits screen's inspector settings and exposes them through read-only properties.
 */
using UnityEngine;

namespace Game
{
	public class CreditsVariables : MonoBehaviour 
	{
		#region Serialized Fields
		
		[SerializeField]
		private UILabel       		_screenTitle;
		[SerializeField]
		private UILabel[]     		_labelArray;
		[SerializeField]
		private Font    			_titleFont;
		[SerializeField]
		private Font    			_nameFont;
		/// <summary>
		/// Scroll rate of the credits, left unscaled here; this class only passes it on.
		/// </summary>
		[SerializeField]
		private float  				_scrollSpeed;
		[SerializeField]
		private Color 				_topGradient;
		[SerializeField]
		private Color 				_bottomGradient;
		/// <summary>
		/// Font sizes for the four line kinds: title, subtitle, name and space.
		/// </summary>
		[SerializeField]
		private int					_titleFontSize;
		[SerializeField]
		private int					_subTitleFontSize;
		[SerializeField]
		private int					_nameFontSize;
		[SerializeField]
		private int					_spaceFontSize;
		/// <summary>
		/// Gap values for the same four line kinds, read through the FrameGap properties.
		/// </summary>
		[SerializeField]
		private int					_titleFrameGap;
		[SerializeField]
		private int					_subTitleFrameGap;
		[SerializeField]
		private int					_nameFrameGap;
		[SerializeField]
		private int					_spaceFrameGap;

		#endregion
		
		
		#region Public Properties
		
		/// <summary>
		/// Getter-only properties let other code read the settings without changing them; the
		/// values come from the serialized fields set in the inspector.
		/// </summary>
		public UILabel              ScreenTitle     { get { return _screenTitle; } }
		public UILabel[]            LabelArray      { get { return _labelArray; } }
		public Font           		TitleFont     	{ get { return _titleFont; } }
		public Font           		NameFont      	{ get { return _nameFont; } }
		public float                ScrollSpeed     { get { return _scrollSpeed; } }
		public Color                TopGradient     { get { return _topGradient; } }
		public Color                BottomGradient  { get { return _bottomGradient; } }
		public int                	TitleFontSize   { get { return _titleFontSize; } }
		public int                	SubTitleFontSize{ get { return _subTitleFontSize; } }
		public int                	NameFontSize    { get { return _nameFontSize; } }
		public int                	SpaceFontSize   { get { return _spaceFontSize; } }
		public int               	TitleFrameGap     { get { return _titleFrameGap; } }
		public int               	SubTitleFrameGap  { get { return _subTitleFrameGap; } }
		public int               	NameFrameGap      { get { return _nameFrameGap; } }
		public int               	SpaceFrameGap     { get { return _spaceFrameGap; } }

		#endregion
	}
}
