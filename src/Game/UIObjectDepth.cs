using UnityEngine;
	
namespace Game
{
	public class UIObjectDepth : MonoBehaviour
	{
		int _depth;		
		protected UIWidget[] _widgets;
		

		/// <summary>
		/// Each set adds the value on top of depths normalized to start at 0, so the lowest widget
		/// ends at Depth and the relative order is kept.
		/// </summary>
		public int Depth
		{
			get
			{
				return _depth;
			}
			set 
			{
				_depth = value;
				_widgets = GetWidgetsOrderedByDepth();
				if (_widgets != null) 
				{
					for (int i = 0; i < _widgets.Length; ++i) 
					{
						_widgets[i].depth += _depth;
					}
				}
			}
		}

		#region Object Depth Helpers
		/// <summary>
		/// Includes inactive children. Widgets are sorted ascending so that index 0 holds the
		/// lowest depth used for the shift.
		/// </summary>
		UIWidget[] GetWidgetsOrderedByDepth() 
		{
			// Get the widgets in order of their local depth.
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
			System.Array.Sort(widgets, (widgetA, widgetB) => widgetA.depth.CompareTo(widgetB.depth));
			if (widgets.Length == 0)
			{
				return widgets;
			}
			
			// Subtract the lowest depth so that since dealing with derivations of the local depth they all start at 0. 
			// This is so that we can control where the depth starts based on the local objects original depth.
			int lowestDepth = widgets[0].depth;
			for (int j = 0; j < widgets.Length; j++) 
			{
				widgets[j].depth -= lowestDepth;
			}
			
			return widgets;
		}		
		#endregion Object Depth Helpers
	}
}
