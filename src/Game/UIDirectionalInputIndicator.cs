/*
 * Swaps two indicator sprites between normal and selected sprite names in response to directional
 * input, and can play a select sound on activation. OnDirectionalInput maps a quadrant to Prev or
 * Next, using Left/Right when horizontal and Up/Down otherwise. SetIndicatorState then changes the
 * matching sprite. A None quadrant returns both sprites to normal. Awake calls Reset, which makes
 * the indicator horizontal and sets both sprites to their normal names.
 */
using UnityEngine;


namespace Game
{
	public class UIDirectionalInputIndicator : MonoBehaviour 
	{
		public enum eDirection {
			Next,
			Prev
		}
		
		protected enum eIndicatorState {
			Inactive,
			Active
		}
		
		[SerializeField] private UISprite _prevIndicator;
		[SerializeField] private string _prevNormalState;
		[SerializeField] private string _prevSelectState;
		public UISprite PrevIndicator { get { return _prevIndicator; } }
		public string PrevNormalState { get { return _prevNormalState; } }
		public string PrevSelectState { get { return _prevSelectState; } }

		[SerializeField] private UISprite _nextIndicator;
		[SerializeField] private string _nextNormalState;
		[SerializeField] private string _nextSelectState;
		public UISprite NextIndicator { get { return _nextIndicator; } }
		public string NextNormalState { get { return _nextNormalState; } }
		public string NextSelectState { get { return _nextSelectState; } }

		public bool IsHorizontal { get; set; }

		[SerializeField] private bool _playSoundOnActivation = true;


		private void Awake () 
		{
			Reset();
		}

		/// <summary>
		/// Other quadrants, such as Up while horizontal, change nothing. An active sprite therefore
		/// stays selected until a None quadrant arrives.
		/// </summary>
		private void OnDirectionalInput (InputUtils.eInputQuadrant direction) 
		{
			var up   = IsHorizontal ? InputUtils.eInputQuadrant.Left  : InputUtils.eInputQuadrant.Up;
			var down = IsHorizontal ? InputUtils.eInputQuadrant.Right : InputUtils.eInputQuadrant.Down;
			
			if (direction == up)
			{
				SetIndicatorState(eDirection.Prev, eIndicatorState.Active);
			}
			else if (direction == down)
			{
				SetIndicatorState(eDirection.Next, eIndicatorState.Active);
			}
			else if (direction == InputUtils.eInputQuadrant.None)
			{
				SetIndicatorState(eDirection.Prev, eIndicatorState.Inactive);
				SetIndicatorState(eDirection.Next, eIndicatorState.Inactive);
			}

		} //OnDirectionalInput ()

		/// <summary>
		/// A null indicator or null sprite name skips only that sprite change. For Active the sound
		/// still plays, because the sound check sits after the switch.
		/// </summary>
		protected virtual void SetIndicatorState(eDirection dirEvent, eIndicatorState state) 
		{
			switch (dirEvent) 
			{				
			case eDirection.Prev:

				if (PrevIndicator != null)
				{
					if (state == eIndicatorState.Active) 
					{
						if (PrevSelectState != null)
						{
							PrevIndicator.spriteName = PrevSelectState;
						}
					}
					else 
					{
						if (PrevNormalState != null)
						{
							PrevIndicator.spriteName = PrevNormalState;
						}
					} 
				}
				
				break;

			case eDirection.Next:

				if (NextIndicator != null)
				{
					if (state == eIndicatorState.Active)
					{
						if (NextSelectState != null)
						{
							NextIndicator.spriteName = NextSelectState;
						}
					}
					else 
					{
						if (NextNormalState != null)
						{
							NextIndicator.spriteName = NextNormalState;
						}
					} 
				}

				break;
			}

			// Only activation plays the sound, so Reset and the None case, which pass Inactive,
			// stay silent.
			if(_playSoundOnActivation && state == eIndicatorState.Active)
			{
				UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric, true);
			}
			
		} //SetIndicatorState ()

		public void Reset() 
		{
			// Reset forces horizontal mode, so a vertical indicator must set IsHorizontal to false
			// again after every Reset.
			IsHorizontal = true;
			SetIndicatorState(eDirection.Prev, eIndicatorState.Inactive);
			SetIndicatorState(eDirection.Next, eIndicatorState.Inactive);
		}


	} //class
} //namespace
