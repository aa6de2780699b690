/*
 * Adds a text label to the stepper that shows the selected entry's Label in upper case. It also
 * adds two palettes, applied to the arrows, backings and description when the row gains or loses
 * focus.
 */
using UnityEngine;
using System;

namespace Game
{
	public class UITextStepper : UIStepper
	{
		[SerializeField] private UILabel			_dataField;
		
		//Pallete colors
		[SerializeField] private bool _useFocusColors = true;
		/// <summary>
		/// Serialized defaults for the two palettes, which the inspector can override.
		/// </summary>
		[SerializeField] private Color kDarkUnfocusedTintColor = new Color(0.265625f, 0.296875f, 0.34765625f, 1f);
		[SerializeField] private Color kUnfocusedTintColor = new Color(0.54296875f, 0.54296875f, 0.54296875f, 1f);
		[SerializeField] private Color kLabelBlue = new Color(0.0703125f, 0.13671875f, 0.26953125f, 1f);
		[SerializeField] private Color kWhite = new Color(0.99609375f, 0.99609375f, 0.99609375f, 1f);
		[SerializeField] private Color kUnfocusedDescTintColor = new Color(0.41015625f, 0.41015625f, 0.41015625f, 1f);

		public UILabel DataField { get { return _dataField; } }

		/// <summary>
		/// ChangeValue calls the virtual SetValue, so this runs on every step and the label follows
		/// the index.
		/// </summary>
		public override void SetValue(int dataId)
		{
			base.SetValue(dataId);
			
			if(DataField != null)
			{
				DataField.text = Data[dataId].Label.ToUpper();
			}
		}

		public void OnItemUnFocused()
		{
			// Colours change only when _useFocusColors is set, but the focused-row icon is hidden
			// or shown either way.
			if(_useFocusColors)
			{
				PrevIndicator.color = kUnfocusedTintColor;
				PrevIndicatorIcon.color = kDarkUnfocusedTintColor;
				NextIndicatorIcon.color = kDarkUnfocusedTintColor;
				NextIndicator.color = kUnfocusedTintColor;
				IndicatorBacking.color = kDarkUnfocusedTintColor;
				DescriptionBacking.color = kUnfocusedDescTintColor;
				DescriptionField.color = kWhite;
			}

			if(FocusedRowIcon != null)
				FocusedRowIcon.gameObject.SetActive(false);
		}

		public void OnItemFocused()
		{
			if(_useFocusColors)
			{
				PrevIndicator.color = kWhite;
				PrevIndicatorIcon.color = Color.black;
				NextIndicatorIcon.color = Color.black;
				NextIndicator.color = kWhite;
				IndicatorBacking.color = kLabelBlue;
				DescriptionBacking.color = kWhite;
				DescriptionField.color = kLabelBlue;
			}

			if(FocusedRowIcon != null)
				FocusedRowIcon.gameObject.SetActive(true);
		}
	}
}
