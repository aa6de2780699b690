/*
 * Steps through an array of CommonButtonData entries by index, driven by taps or directional
 * input, and swaps indicator sprites to show state. ChangeValue moves one step, wrapping only when
 * IsLooping. It routes the new index through the virtual SetValue so subclasses can refresh their
 * display, then raises OnValueChanged. _currentIndex is -1 until a value is set, and Reset
 * restores that along with the default flags.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Awake, and so Reset, also runs in the editor.
	/// </summary>
	[ExecuteInEditMode]
	public class UIStepper : MonoBehaviour 
	{
		public delegate void ValueChanged();
		public event ValueChanged OnValueChanged = () => {};

		public enum StepperEvent
		{
			eNext,
			ePrev
		}
		
		protected enum StepperIndicatorState
		{
			eInactive,
			eActive
		}
		
		[SerializeField] private UILabel			_descriptionField;
		
		public UISprite 	IndicatorBacking;
		public UISprite 	DescriptionBacking;
		
		public UISprite 	PrevIndicator;
		public UISprite		PrevIndicatorIcon;
		public string		PrevNormalState;
		public string 		PrevSelectState;
		public string 		PrevDeselectState;
		public string		PrevIconSelectState;
		public string		PrevIconNormalState;
		public UISound.SoundEvent PrevSound;
		
		public UISprite 	NextIndicator;
		public UISprite		NextIndicatorIcon;
		public string 		NextNormalState;
		public string 		NextSelectState;
		public string 		NextDeselectState;
		public string		NextIconNormalState;
		public string		NextIconSelectState;
		public UISound.SoundEvent NextSound;

		public UISprite		FocusedRowIcon;

		/// <summary>
		/// This is an index into Data, not a Uid. -1 means nothing is selected yet, and GetValue
		/// and ChangeValue need a real index.
		/// </summary>
		protected int _currentIndex = -1;
		
		public UILabel			DescriptionField 	{ get { return _descriptionField; } }
		public CommonButtonData[]	Data				{ get; set; }
		
		public string 			Description
		{
			set
			{
				if(DescriptionField != null)
				{
					DescriptionField.text = value == null? string.Empty : value;
				}
			}
		}
		
		public bool			IsLooping			{ get; set; }
		public bool			IsHorizontal		{ get; set; }
		
		private void Awake()
		{
			Reset();
		}
		
		public void OnNextTap()
		{
			ChangeValue(StepperEvent.eNext);
		}
		
		public void OnPrevTap()
		{
			ChangeValue(StepperEvent.ePrev);
		}

		/// <summary>
		/// A linear search that turns a Uid into an index, returning -1 if none matches.
		/// </summary>
		protected int GetDataIndex(int dataUid)
		{
			for(int i = 0; i < Data.Length; ++i)
			{
				if(Data[i].Uid == dataUid)
					return i;
			}

			return -1;
		}

		public virtual void SetValue(int dataUid)
		{
			// The argument is stored directly as the index into Data; GetDataIndex can turn a Uid
			// into that index.
			int dataId = dataUid;
			AssertInvalidData(dataId);
			_currentIndex = dataId;
		}

		// Changes value in one step
		public virtual void ChangeValue(StepperEvent dirEvent)
		{
			_currentIndex = GetValue(true);

			AssertInvalidData(_currentIndex);

			bool hasMovedToNewValue = true;

			if(dirEvent == StepperEvent.eNext)
			{
				// With 3 entries at index 2, eNext stays at 2 and counts as no move unless
				// IsLooping, which wraps to 0. ePrev at index 0 likewise wraps to 2 only when
				// looping.
				hasMovedToNewValue = (_currentIndex < Data.Length - 1) || IsLooping;
				int nextId = (_currentIndex < Data.Length - 1)? _currentIndex + 1 : (IsLooping? 0 : _currentIndex);

				// The step sound plays even when the index cannot move.
				UISound.Play(UISound.SoundType.eSelect, NextSound, false);
				SetValue(nextId);
			}
			else if(dirEvent == StepperEvent.ePrev)
			{
				hasMovedToNewValue = (_currentIndex > 0) || IsLooping;
				int prevId = (_currentIndex > 0)? _currentIndex - 1 :  (IsLooping? Data.Length - 1 : _currentIndex);
				
				UISound.Play(UISound.SoundType.eSelect, PrevSound, false);
				SetValue(prevId);
			}
			
			// Raised on every call, whether or not the index changed.
			OnValueChanged();
			
			//if the user has selected a new value, show the inactive steppers
			if(hasMovedToNewValue)
			{
				SetIndicatorState(dirEvent, StepperIndicatorState.eInactive);
			}
		}
		
		/// <summary>
		/// Returns the index when asked, otherwise the Uid of the current entry, which needs
		/// _currentIndex inside Data.
		/// </summary>
		public virtual int GetValue(bool getCurrentIndex = false)
		{
			AssertInvalidData(_currentIndex);

			if (getCurrentIndex)
			{
				return _currentIndex;
			}
			else
			{
				return Data[_currentIndex].Uid;
			}
		}
		
		private void OnDirectionalInput(InputUtils.eInputQuadrant direction)
		{
			InputUtils.eInputQuadrant prevQuad = (IsHorizontal)? 
				 InputUtils.eInputQuadrant.Left : InputUtils.eInputQuadrant.Down;
			InputUtils.eInputQuadrant nextQuad = (IsHorizontal)? 
				 InputUtils.eInputQuadrant.Right : InputUtils.eInputQuadrant.Up;
			
			if(direction == prevQuad)
			{
				ChangeValue(StepperEvent.ePrev);
			}
			else if(direction == nextQuad)
			{
				ChangeValue(StepperEvent.eNext);
			}
			else if(direction == InputUtils.eInputQuadrant.None)
			{
				SetIndicatorState(StepperEvent.ePrev, StepperIndicatorState.eInactive);
				SetIndicatorState(StepperEvent.eNext, StepperIndicatorState.eInactive);
			}

		}
		
		/// <summary>
		/// Active shows the select sprites and inactive shows the normal ones. A null sprite name
		/// for that state leaves both the indicator and its icon as they are.
		/// </summary>
		protected virtual void SetIndicatorState(StepperEvent dirEvent, StepperIndicatorState state)
		{
			switch(dirEvent)
			{
				case StepperEvent.ePrev:
					if(PrevIndicator != null)
					{
						if(state == StepperIndicatorState.eActive)
						{
							if(PrevSelectState != null)
							{
								PrevIndicator.spriteName = PrevSelectState;
								if(PrevIndicatorIcon != null)
								{
									PrevIndicatorIcon.spriteName = PrevIconSelectState;
								}
							}
						}
						else
						{
							if(PrevNormalState != null)
							{
								PrevIndicator.spriteName = PrevNormalState;
								if(PrevIndicatorIcon != null)
								{
									PrevIndicatorIcon.spriteName = PrevIconNormalState;
								}
							}
						}
					}
				break;
				
				case StepperEvent.eNext:
					if(NextIndicator != null)
					{
						if(state == StepperIndicatorState.eActive)
						{
							if(NextSelectState != null)
							{
								NextIndicator.spriteName = NextSelectState;
								if(NextIndicatorIcon != null)
								{
									NextIndicatorIcon.spriteName = NextIconSelectState;
								}
							}
						}
						else
						{
							if(NextNormalState != null)
							{
								NextIndicator.spriteName = NextNormalState;
								if(NextIndicatorIcon != null)
								{
									NextIndicatorIcon.spriteName = NextIconNormalState;
								}
							}
						}
					}
				break;
			}
		}
		
		protected void AssertInvalidData(int dataId)
		{
		}
		
		/// <summary>
		/// Restores the defaults: horizontal, non-looping, no index, no data, and both indicators
		/// on normal sprites.
		/// </summary>
		public void Reset()
		{
			IsHorizontal = true;
			IsLooping = false;
			
			_currentIndex = -1;

			Description = null;
			Data = null;

			SetIndicatorState(StepperEvent.ePrev, StepperIndicatorState.eInactive);
			SetIndicatorState(StepperEvent.eNext, StepperIndicatorState.eInactive);
		}
		
		/// <summary>
		/// Switches both arrows between normal and deselect sprites; the icons are not changed
		/// here.
		/// </summary>
		public void SetActive(bool active)
		{
			if(active)
			{
				if(PrevNormalState != null)
				{
					PrevIndicator.spriteName = PrevNormalState;
				}
				
				if(NextNormalState != null)
				{
					NextIndicator.spriteName = NextNormalState;
				}
			}
			else
			{
				if(PrevDeselectState != null)
				{
					PrevIndicator.spriteName = PrevDeselectState;
				}
				
				if(NextDeselectState != null)
				{
					NextIndicator.spriteName = NextDeselectState;
				}
			}
		}
	}
}
