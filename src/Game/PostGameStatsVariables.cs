/*
 * Holds the post-game screen's scene references and exposes them to the view through properties.
 * These include the two batting and two pitching lists, the labels the view fills, and the scroll
 * pieces it resizes. Animation clips report back through OnAnimationCallback, which turns the clip
 * id into eAnimationList and raises OnAnimationFinished for the view.
 */
using System;

using UnityEngine;

namespace Game
{
	public class PostGameStatsVariables : MonoBehaviour 
	{
		/// <summary>
		/// Values index _animationController; the view plays FrontPanel and MobileGenericSection
		/// through these.
		/// </summary>
		public enum eAnimationControllerType
		{
			FrontPanel,
			MobileGenericSection,
		}
		
		/// <summary>
		/// Clip ids passed to OnAnimationCallback are cast to these values, so the ids must follow
		/// this order.
		/// </summary>
		public enum eAnimationList
		{
			Init,
			Intro,
			Outro,
		}

		// -- Inspector variables --
		
		[SerializeField] private Animator[] _animationController = null;
		[SerializeField] private UILabel _venueLabel;
		[SerializeField] private UILabel _durationLabel;
		[SerializeField] private UILabel _dateLabel;
		[SerializeField] private UILabel _footerLabel;

		[SerializeField] private PostGameBattingStatsList[] _battingStatsLists;
		[SerializeField] private PostGamePitchingStatsList[] _pitchingStatsLists;

		[SerializeField] private GameObject _scrollingListPanel;
		[SerializeField] private UIPanel _scrollView;
		[SerializeField] private UIScrollBar _scrollBar;
		[SerializeField] private GameObject _listTopPosition;
		[SerializeField] private UIWidget _scrollViewBacking;

		/// <summary>
		/// Starts with an empty handler, so raising it with no subscribers does nothing.
		/// </summary>
		public event Action<eAnimationList> OnAnimationFinished = (a) => { };

		[SerializeField] private float _scrollSpeed = 250.0f;

		#region Properties
		public UnityEngine.Animator[] AnimationController 
		{ 
			get 
			{ 
				return _animationController; 
			} 
		}

		public string VenueLabel 
		{ 
			set 
			{ 
				_venueLabel.text = value; 
			} 
		}

		public string DurationLabel 
		{
			set 
			{ 
				_durationLabel.text = value; 
			} 
		}

		public string Date 
		{ 
			set 
			{ 
				_dateLabel.text = value; 
			} 
		}

		public UILabel FooterLabel
		{
			get 
			{ 
				return _footerLabel; 
			} 
		}

		public string Footer 
		{ 
			set 
			{ 
				_footerLabel.text = value; 
			} 
		}

		public PostGameBattingStatsList[] BattingStatsLists 
		{ 
			get 
			{ 
				return _battingStatsLists; 
			} 
		}

		public PostGamePitchingStatsList[] PitchingStatsLists 
		{ 
			get 
			{ 
				return _pitchingStatsLists; 
			} 
		}

		/// <summary>
		/// Looked up with GetComponent on every access.
		/// </summary>
		public UIScrollView MobileScrollView 
		{ 
			get 
			{ 
				return _scrollingListPanel.GetComponent<UIScrollView>(); 
			} 
		}

		public GameObject ListTopPosition
		{
			get 
			{ 
				return _listTopPosition; 
			}
		}

		public UIWidget ScrollViewBacking
		{
			get 
			{ 
				return _scrollViewBacking; 
			} 
			set 
			{ 
				_scrollViewBacking = value; 
			} 
		}
		#endregion

		/// <summary>
		/// The int is cast straight to eAnimationList and forwarded, so the animation's id must
		/// match the enum order.
		/// </summary>
		public void OnAnimationCallback(int animationId)
		{
			OnAnimationFinished((eAnimationList)animationId);
		}

		// -- Private functions --
		private void Awake()
		{
		}

		private void OnDirectionalInput(InputUtils.eInputQuadrant direction)
		{
		}

		// Update is called once per frame
		private void Update() 
		{
		}

		private void ChangeValue()
		{
		}
	}
}
