/*
 * Applies one alpha value to every UIWidget under this object, inactive ones included.
 */
using UnityEngine;

namespace Game
{
	public class UIObjectAlpha : MonoBehaviour
	{
		private float _alpha = 1.0f;
		
		protected UIWidget[] _widgets;

		public float Alpha 
		{ 
			get { return _alpha; }
			set
			{
				_alpha = value;

				// The child widgets are fetched again on every set, so widgets added after Start
				// are faded too.
				UpdateWidgetsList ();

				if (_widgets != null)
				{
					for (int i = 0; i < _widgets.Length; i++)
					{
						_widgets [i].alpha = _alpha;
					}
				}
			}
		}

		void Start ()
		{
			UpdateWidgetsList();
		}

		void UpdateWidgetsList()
		{
			_widgets = GetComponentsInChildren<UIWidget>(true);
		}
	}
}
