/*
 * Collects the inspector references a calendar screen needs: the title, a day prefab and the
 * transform meant to hold day cells, the team background, month and weekday labels, button
 * prompts, a swipe monitor and an animator. Each is exposed through a read-only property.
 * Animation clips report back through OnAnimationCallback, which turns the clip's integer into an
 * eAnimationList value and raises OnAnimationFinished for listeners.
 */
using System;
using UnityEngine;

namespace Game
{
    public class CalendarVariables : MonoBehaviour
    {

        [SerializeField]
        private UILabel _screenTitle;

        public UILabel ScreenTitle { get { return _screenTitle; } }

        [SerializeField]
        private GameObject _dayPrefab;

        public GameObject DayPrefab { get { return _dayPrefab; } }

        [SerializeField]
        private Transform _daySection;

        public Transform DaySection { get { return _daySection; } }

        [SerializeField]
        private UITexture _teamBackground;

        public UITexture TeamBackground { get { return _teamBackground; } }

        [SerializeField]
        private UILabel _monthLabel;

        public UILabel MonthLabel { get { return _monthLabel; } }

        [SerializeField]
        private UILabel _sundayLabel;

        public UILabel SundayLabel { get { return _sundayLabel; } }

        [SerializeField]
        private UILabel _mondayLabel;

        public UILabel MondayLabel { get { return _mondayLabel; } }

        [SerializeField]
        private UILabel _tuesdayLabel;

        public UILabel TuesdayLabel { get { return _tuesdayLabel; } }

        [SerializeField]
        private UILabel _wednesdayLabel;

        public UILabel WednesdayLabel { get { return _wednesdayLabel; } }

        [SerializeField]
        private UILabel _thursdayLabel;

        public UILabel ThursdayLabel { get { return _thursdayLabel; } }

        [SerializeField]
        private UILabel _fridayLabel;

        public UILabel FridayLabel { get { return _fridayLabel; } }

        [SerializeField]
        private UILabel _saturdayLabel;

        public UILabel SaturdayLabel { get { return _saturdayLabel; } }
        
        [SerializeField]
        private CalendarConstantValues _constants;

        public CalendarConstantValues CalendarConstants { get { return _constants; } }

        [SerializeField]
        private GameObject _ltPrompt;

        public GameObject LtPrompt { get { return _ltPrompt; } }

        [SerializeField]
        private GameObject _rtPrompt;

        public GameObject RtPrompt { get { return _rtPrompt; } }

        [SerializeField]
        private UISwipeMonitor _dateSwipeMonitor;

        public UISwipeMonitor DataSwipeMonitor { get { return _dateSwipeMonitor; } }


        [SerializeField]
        private Animator _animationController;

        public Animator AnimationController { get { return _animationController; } }

        /// <summary>
        /// The numbering matters because animation clips pass these values as plain integers: 0 is
        /// Idle, 1 is Intro and 2 is Outro.
        /// </summary>
        public enum eAnimationList
        {
            Idle = 0,
            Intro,
            Outro
        }

        /// <summary>
        /// Starting with an empty delegate means raising the event needs no null check, even when
        /// nobody has subscribed.
        /// </summary>
        public event Action<eAnimationList> OnAnimationFinished = delegate { };

        //Invoked by an animation clip
        public void OnAnimationCallback(int animationId)
        {
            // The integer is cast without a range check, so a value other than 0, 1 or 2 reaches
            // listeners as an unnamed enum value.
            OnAnimationFinished((eAnimationList)animationId);
        }

        private void Awake()
        {
            
        }

        /// <summary>
        /// Each call adds another ButtonPrompt component to this GameObject and returns whatever
        /// its Init returns.
        /// </summary>
        public ButtonPrompt AddButton( PromptType type, string label )
        {
            return gameObject.AddComponent<ButtonPrompt>().Init( type, label );
        }
    }
}
