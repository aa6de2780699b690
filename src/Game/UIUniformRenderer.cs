/*
 * Shows one UniformSelectionData item in a scroll list: its texture, its label and its lock state.
 * It also shows a check mark driven by Selected.
 */
using UnityEngine;

namespace Game
{
	public class UIUniformRenderer : UIRenderer<UniformSelectionData>
	{
		[SerializeField] UITexture _texture;
		[SerializeField] UILabelDynamicBackground _dynamicLabel;
		[SerializeField] UISprite _lock;
		[SerializeField] UISprite _check;

		private bool _isSelected = false;

		public UniformSelectionData Data { get; protected set; }

		public bool Selected {  
			 	get { return _isSelected; } 
				set 
				{ 
					// Setting Selected refreshes the check mark at once.
					_isSelected = value;
					SetSelectionStatus();
				} 
			}

		public override void SetData(UniformSelectionData obj)
		{
			Data = obj;
			SetVisual();	
		}
		
		// Visual setting
		private void SetVisual()
		{
			// A null Label keeps whatever text the label already had.
			if(_dynamicLabel != null && Data.Label != null)
			{
				_dynamicLabel.Text = Data.Label;
			}
			
			if(_lock != null)
			{
				_lock.gameObject.SetActive(Data.IsLocked);
			}
			
			if(_texture != null)
			{
				_texture.mainTexture = Data.UniformTexture2D;
			}
		}
		
		private void SetSelectionStatus()
		{
			if(_check != null)
			{
				_check.gameObject.SetActive(Selected);
			}
		}
	}
}
