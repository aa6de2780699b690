/*
 * Holds the season hub screen's scene references, shows them through properties, switches which
 * objects are visible for each screen state, and passes animation events on as typed values. The
 * texture properties read and write `mainTexture` on their UITexture, so setting one changes the
 * displayed image at once. `UpdateChildren` picks the visible groups from an `eScreenState`. In
 * the in-season states it shows the next-game objects and notifies observers; in the other states
 * it shows the team logo group and sets up the trophy or logos. Animation events call
 * `OnAnimationCallback` with an int, which is cast to `eAnimationList` and raised through
 * `OnAnimationFinished`.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class SeasonHubVariables : MonoBehaviour
    {
        [SerializeField] private GameObject _menuContainer;
        [SerializeField] private GameObject _navItemRenderer;
        [SerializeField] private UILabel[] _labelsToLocalize;
        [SerializeField] private GameObject _calendarObjectPrefab;
        [SerializeField] private GameObject _postSeasonCalendarObjectPrefab;
        [SerializeField] private UITexture _stadiumPreviewPhoto;
        [SerializeField] private UITexture _leftSideTeamLogo;
        [SerializeField] private UITexture _rightSideTeamLogo;
        [SerializeField] private UITexture _leftBGTex;
        [SerializeField] private UITexture _rightBGTex;
        [SerializeField] private GameObject _leftBarContainer;
        [SerializeField] private GameObject _rightBarContainer;
        [SerializeField] private GameObject[] _nextGameObjects;
        [SerializeField] private GameObject _advanceButtonRenderer;
        [SerializeField] private GameObject _advanceButtonParent;
        [SerializeField] private GameObject _teamLogoInfo;
        [SerializeField] private GameObject _teamLogoGroup;
        [SerializeField] private UITexture _teamLogogGroupBGTexture;
        [SerializeField] private GameObject _teamLogoGroupAnimatedVerticalBarContainer;
        [SerializeField] private UILabel _teamCity;
        [SerializeField] private UILabel _teamName;
        [SerializeField] private GameObject _worldSeriesTrophy;
        [SerializeField] private UITexture _worldSeriesWinnerTeamLogo;
        [SerializeField] private UITexture _seasonFinishedTeamLogo;
        /// <summary>
        /// Defaults to 5 along x and 0 along y; a value set in the Inspector replaces this default.
        /// </summary>
        [SerializeField] private Vector2 calendarObjectSpacing = new Vector2(5, 0);
        [SerializeField] private List<UIScreenSection> _screenSections;
        [SerializeField] private float sectionInputResetDelay = 0.2f;
        [SerializeField] private LocalizedPlatformButtonLabel[] platformButtonLabels;
        [SerializeField] private Observer[] _childrenToUpdate;
  
        /// <summary>
        /// Not serialized, so it starts null and only holds an object after code assigns it through
        /// `AdvanceButtonObject`.
        /// </summary>
        private GameObject _advanceButtonObject;
        public GameObject MenuContainer          { get { return _menuContainer; } }
        public GameObject NavItemRenderer        { get { return _navItemRenderer; } }
        public UILabel[] LabelsToLocalize        { get { return _labelsToLocalize; } }
        public GameObject CalendarObjectPrefab   { get { return _calendarObjectPrefab; } }
        public GameObject PostSeasonCalendarObjectPrefab   { get { return _postSeasonCalendarObjectPrefab; } }
        public Vector2 CalendarObjectSpacing     { get { return calendarObjectSpacing; } }
        /// <summary>
        /// Reading or writing this needs `_stadiumPreviewPhoto` to be assigned, since both
        /// accessors reach through it to `mainTexture`; the same holds for the other texture
        /// pass-throughs.
        /// </summary>
        public Texture StadiumPreviewPhoto       { get { return _stadiumPreviewPhoto.mainTexture; } set { _stadiumPreviewPhoto.mainTexture = value; } }
        public Texture LeftSideTeamLogo          { get { return _leftSideTeamLogo.mainTexture;  } set { _leftSideTeamLogo.mainTexture = value; } }
        public Texture RightSideTeamLogo         { get { return _rightSideTeamLogo.mainTexture; } set { _rightSideTeamLogo.mainTexture = value; } }
        /// <summary>
        /// Unlike the Texture properties, these return the UITexture component itself, and their
        /// setters swap the stored reference rather than the image.
        /// </summary>
        public UITexture LeftBGTex               { get { return _leftBGTex;  } set { _leftBGTex = value; } }
        public UITexture RightBGTex              { get { return _rightBGTex; } set { _rightBGTex = value; } }
        public GameObject LeftBarContainer       { get { return _leftBarContainer; } set { _leftBarContainer = value; } }
        public GameObject RightBarContainer      { get { return _rightBarContainer; } set { _rightBarContainer = value; } }
        public GameObject AdvanceButtonRenderer  { get { return _advanceButtonRenderer; } }
        public GameObject AdvanceButtonParent    { get { return _advanceButtonParent; } }
        public GameObject TeamLogoInfo           { get { return _teamLogoInfo; } }
        public UITexture TeamLogogGroupBGTexture { get { return _teamLogogGroupBGTexture; } }
        public GameObject TeamLogoGroupAnimatedVerticalBarContainer { get { return _teamLogoGroupAnimatedVerticalBarContainer; } }
        public UILabel TeamCity                  { get { return _teamCity; } }
        public UILabel TeamName                  { get { return _teamName; } }

        public Texture WorldSeriesWinnerTeamLogo { get { return _worldSeriesWinnerTeamLogo.mainTexture; } set { _worldSeriesWinnerTeamLogo.mainTexture = value; } }
        public Texture SeasonFinishedLogo        { get { return _seasonFinishedTeamLogo.mainTexture;  } set { _seasonFinishedTeamLogo.mainTexture = value; } }

        /// <summary>
        /// The getter returns the stored list itself, so callers that change it change this
        /// component's list.
        /// </summary>
        public List<UIScreenSection> ScreenSections
        {
            get { return _screenSections; }
            set { _screenSections = value; }
        }
        public float SectionInputResetDelay      { get { return sectionInputResetDelay; } }
        public LocalizedPlatformButtonLabel[] PlatformButtonLabels { get { return platformButtonLabels; } }

        /// <summary>
        /// The order of the state checks matters. The two in-season states take the first branch,
        /// and every other state takes the second.
        /// </summary>
        public void UpdateChildren(SeasonHubView.eScreenState screenState)
		{
            if (screenState == SeasonHubView.eScreenState.InSeason || screenState == SeasonHubView.eScreenState.InPostSeason)
			{
                _teamLogoGroup.SetActive(false);
                
				foreach (var child in _nextGameObjects)
				{
					child.SetActive(true);
                }
                
				// Observers are notified after the next-game objects are activated, so they run
				// against active objects.
				foreach (var child in _childrenToUpdate)
				{
					child.Notify();
                }
            }
			else
			{
                foreach (var child in _nextGameObjects)
                {
                    child.SetActive(false);
                }

                // The team logo group is always shown here, and only the trophy and logo children
                // below depend on the exact state.
                _teamLogoGroup.SetActive(true);
				
				// Only `SeasonFinished` and `PostSeasonFinished` touch the trophy and logos. Any
				// other state reaching this point leaves them as the previous call set them. For
				// example, `PostSeasonFinished` shows the trophy and the winner logo, then
				// `SeasonFinished` hides both and shows the season logo.
				if (screenState != SeasonHubView.eScreenState.SeasonFinished)
				{
					if (screenState == SeasonHubView.eScreenState.PostSeasonFinished)
					{
                        _worldSeriesTrophy.SetActive(true);
                        _worldSeriesWinnerTeamLogo.gameObject.SetActive(true);
                        _seasonFinishedTeamLogo.gameObject.SetActive(false);
                    }
				}else{
                    _worldSeriesTrophy.SetActive(false);
                    _worldSeriesWinnerTeamLogo.gameObject.SetActive(false);
                    _seasonFinishedTeamLogo.gameObject.SetActive(true);
                }
            }
        }

        public GameObject AdvanceButtonObject
        {
            get { return _advanceButtonObject; }
            set { _advanceButtonObject = value; }
        }

        private void Awake()
        {
        }

        [SerializeField]
        private Animator _animationController;
        
        public Animator AnimationController { get { return _animationController; } }
        
        /// <summary>
        /// Values count up from 0: Idle 0, Intro 1, Outro 2, Intro2 3, Outro2 4. The int an
        /// animation event passes must match these numbers.
        /// </summary>
        public enum eAnimationList
        {
            Idle = 0,
            Intro,
            Outro,
            Intro2,
            Outro2,
        }

        /// <summary>
        /// Starting with an empty handler means raising the event needs no null check, and handlers
        /// added with `+=` run after it.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = (a) => {};
        public void OnAnimationCallback(int animationId)
        {
            // An id outside 0 to 4 is still cast and passed to handlers as an unnamed enum value.
            OnAnimationFinished((eAnimationList)animationId);
        }
    }
}
