/*
 * Holds the inspector-assigned animators, logo textures, score labels and containers that
 * HomeRunSequenceView reads, plus the enums used to index them. Animation events call
 * OnAnimationCallback with an integer, which is cast to eAnimationList and forwarded through
 * OnAnimationFinished to subscribers; the view subscribes between Show and Hide.
 */
using UnityEngine;

namespace Game
{
    public class HomeRunSequenceVariables : MonoBehaviour
    {
        public enum eAnimationControllers
        {
            HRS2D = 0
        }

        public enum eAnimationList
        {
            /// <summary>
            /// PlayAnim writes these values into the animator's Transition integer, and animation
            /// events pass the same numbers back, so RollText has to be sent as 99.
            /// </summary>
            None = -1,
            Intro = 0,
            Outro,
            RollText = 99
        }

        /// <summary>
        /// Indexes TeamScores, so that array needs at least four labels.
        /// </summary>
        public enum eHomeRunSequenceScores
        {
            PrevAwayScore = 0,
            PrevHomeScore = 1,
            NewAwayScore = 2,
            NewHomeScore = 3,
        }

        /// <summary>
        /// Indexes LabelContainers.
        /// </summary>
        public enum eHRSSide
        {
            Away = 0,
            Home
        }
        [SerializeField] private Animator[] _homeRunSequenceAnimators = null;
        public Animator[] HomeRunSequenceAnimators { get { return _homeRunSequenceAnimators; } }

        [SerializeField] private UITexture[] _teamTextures = null;
        public UITexture[] TeamTextures { get { return _teamTextures; } }

        [SerializeField] private UITexture[] _teamOutlines = null;
        public UITexture[] TeamOutlines { get { return _teamOutlines; } }

        [SerializeField] private UILabel[] _teamScores = null;
        public UILabel[] TeamScores { get { return _teamScores; } }

        [SerializeField] private UILabel _distLabel = null;
        public UILabel DistLabel { get { return _distLabel; } }

        [SerializeField] private GameObject[] _labelContainers = null;
        public GameObject[] LabelContainers  { get { return _labelContainers; } }

        [SerializeField] private GameObject _uiLights = null;
        public GameObject UILights { get { return _uiLights; } }

        [SerializeField] private GameObject _homeRunSequenceCutscene = null;
        public GameObject HomeRunSequenceCutscene { get { return _homeRunSequenceCutscene; } }

        /// <summary>
        /// Starts with an empty handler, so invoking the event with no subscribers does not throw.
        /// </summary>
        public event System.Action<eAnimationList> OnAnimationFinished = (a) => { };

        /// <summary>
        /// There is no range check: an id with no matching member is still cast and forwarded, and
        /// the view's switch ignores it.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }

        void Awake()
        {
        }

    }
}
