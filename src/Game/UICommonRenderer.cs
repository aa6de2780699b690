/*
 * Fills a button's labels from a CommonButtonData and drives its Animator. SetData stores the data
 * and refreshes the visuals at once. PlayAnimation starts an Animator state chosen by enum name
 * and raises IsAnimating.
 */
using UnityEngine;

namespace Game
{
	public class UICommonRenderer : UIRenderer<CommonButtonData>
	{
		//Labels
		public UILabel Label;							//Upper Text
		public UILabel Description;						//Middle Text
		public UILabel Control;							//Lower Text
		
		public UISprite Callout;						//Called out Image, this really only applies to the fat button style currently
		
		[SerializeField] private Animator buttonAnimator;
		
		public enum eButtonSwipeAnimations
		{
			ButtonSwipe1,
			ButtonSwipe2,
			ButtonStatic
		}

		/// <summary>
		/// Set by PlayAnimation; this class never clears it.
		/// </summary>
		public bool IsAnimating = false;

		public CommonButtonData Data { get; protected set; }


		void Awake()
		{
		}
		
		/// <summary>
		/// Data must be non-null here, because SetVisual reads its members without checking.
		/// </summary>
		public override void SetData(CommonButtonData obj)
		{
			Data = obj;
			SetVisual ();
		}
		
		private void SetVisual()
		{
			// A label is overwritten only when both the widget and the matching data text exist,
			// so null data text keeps what the label already shows.
			if (Label != null && Data.Label != null)
			{
				Label.text = Data.Label;
			}
			
			if (Description != null && Data.Description != null)
			{
				Description.text = Data.Description;
			}
			
			if (Control != null && Data.Control != null)
			{
				Control.text = Data.Control;
			}
			
			// When the data is not visible, no animation is started.
			if (Data.IsVisible)
			{
				PlayAnimation(eButtonSwipeAnimations.ButtonStatic);
			}
		}
		
		public BoxCollider GetCol()
		{
			if(GetComponent<BoxCollider>()!=null)
			{
				return GetComponent<BoxCollider>();
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// The enum member name is used as the Animator state name, so ButtonSwipe1 plays a state
		/// called ButtonSwipe1. Without an Animator nothing plays and IsAnimating is left as it
		/// was.
		/// </summary>
		public void PlayAnimation(eButtonSwipeAnimations anim)
		{
			if (buttonAnimator != null)
			{
				IsAnimating = true;
				buttonAnimator.Play(anim.ToString());
			}
		}
		
		public void SetPlatformAtlas(UIAtlas atlas)
		{
			
		}
	}
}
