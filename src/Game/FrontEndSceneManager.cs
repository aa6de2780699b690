/*
 * Keeps the front end's 3D scene state for the mobile build. SetFrontEndState shows or hides the
 * scrim texture and records the current state. It then always calls OnAnimationCallback, which
 * raises On3dSceneAnimationFinished and updates the doors-closed flag and the global intro-played
 * flag. Animator animation events reach the same callback, either through PanelFlip or directly,
 * with an integer id cast to eAnimationList. Play3dSceneAnimation drives an Animator's
 * "Transition" integer with the same ids, so the enum order and the Animator transition values
 * must stay in step.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game
{
	public class FrontEndSceneManager : ManagerSingleton<FrontEndSceneManager>
	{
		//-----------------------------------------------------------------------
	    // Fields

		[SerializeField ]
		private Animator[]                _animationController = null;  // Element 0: the stadium, Element 1: the cameras
		[SerializeField ] 
		private GameObject                _rbi15LogoAnim = null;
		[SerializeField ] 
		private GameObject                _rbi15LogoAnim02 = null;
		[SerializeField ] 
		private GameObject                _depthOfFieldCamera = null;
		[SerializeField ] 
		private GameObject                _logoCamera = null;
		[SerializeField] 
		private Camera                    _animCamera = null;
		
		[SerializeField ] private UITexture				  _mobileScrim = null;					// Used to hide back end. This could become a static sprite
		bool _doorsClosed = false;
		
		/// <summary>
		/// Only Intro, DoorsOpen, InitState and DoorsClose update this in SetFrontEndState;
		/// CameraBack and other states leave the previous value in place.
		/// </summary>
		FrontEndSceneManager.eAnimationList currentState = eAnimationList.None;
		
	    //-----------------------------------------------------------------------
	    // Events

        public event Action<eAnimationList> On3dSceneAnimationFinished = ( a ) => { };
		
		//-----------------------------------------------------------------------
	    // Properties
	
	    public Animator[]                   AnimationController
	    {
		    get { return _animationController; }
	    }
	
	    public Camera                       AnimCamera
	    {
		    get { return _animCamera; }
	    }
		public bool 						DoorsClosed { get { return _doorsClosed; } }
		//-----------------------------------------------------------------------
		// Public methods
		
		  //-----------------------------------------------------------------------
		//Call from animationEvts in the Animator window.
	    public void PanelFlip(int animationId) 
		{
			Debug.LogError("Front End Scene Manager: You should not be trying to flip panels on mobile.");
			
			//If we have somehow been called in the front end then just fire this off.
			OnAnimationCallback(animationId);
		}
		
		/// <summary>
		/// The event is raised before _doorsClosed changes, so a handler reading DoorsClosed still
		/// sees the value from before this animation.
		/// </summary>
		public void OnAnimationCallback( int animationId )
		{

			On3dSceneAnimationFinished( (eAnimationList)animationId );
			switch ( (eAnimationList)animationId )
			{
			// Only DoorsClose sets the flag; every other id, including None and FlipStart, clears
			// it.
			case eAnimationList.DoorsClose:
				_doorsClosed = true;
				break;
			case eAnimationList.Intro:
			case eAnimationList.DoorsOpen:
			case eAnimationList.CameraBack:
				ManagerSingleton<GlobalData>.Instance.HasPlayedIntroSequence = true;
				_doorsClosed = false;
				break;
			default:
				_doorsClosed = false;
				break;
			}
		}

		private void Update() {
			
		}
		
		void PlayIntro()
		{
			
		}
		
		public void PlayPullBackCamera() {	
			// CameraBack is not handled in SetFrontEndState's switch, so this leaves the scrim and
			// currentState alone and only fires the callback.
			this.SetFrontEndState (eAnimationList.CameraBack, true);
		}
		
		void CloseBarnDoors()
		{
		}
		
		void OpenBarnDoors()
		{	
			
		}
		
	    public void SetFrontEndState(eAnimationList state, bool playFX = true)
	    {
		    switch (state)
		    {
				case eAnimationList.Intro:
				case eAnimationList.DoorsOpen:
					case eAnimationList.InitState:
					if (_mobileScrim != null)
					{
						_mobileScrim.gameObject.SetActive(false);
					}
					currentState = state;
					break;
				case eAnimationList.DoorsClose:
					if (_mobileScrim != null)
					{
						_mobileScrim.gameObject.SetActive(true);
					}
					currentState = state;
					break;
			}
			
			// Runs for every state, so listeners also hear about states that the switch above
			// ignores.
			OnAnimationCallback((int)state);
		}
		
		private void Play3dSceneAnimation(eAnimationControllerType controllerType, eAnimationList animationType)
		{
		    int controllerId = (int) controllerType;
		    int animationId = (int)animationType;
			
			if (_animationController != null && _animationController.Length > controllerId && _animationController[controllerId] !=null)
			{
				// If Transition already holds CameraBack's id (3), the callback fires at once
				// instead of the same value being written again.
				if (animationType == eAnimationList.CameraBack && _animationController[controllerId].GetInteger("Transition") == animationId) 
				{
					OnAnimationCallback(animationId);
				}
				else 
				{
					_animationController[controllerId].SetInteger("Transition", animationId);
				}
			}
		}
		
		/// <summary>
		/// controllerType does not affect the result; one shared currentState serves both
		/// controllers.
		/// </summary>
		public eAnimationList GetCurrentAnimatorState(eAnimationControllerType  controllerType)
		{
			return currentState;
		}
		
		/// <summary>
		/// Hides the scrim and clears the doors flag at startup, after the singleton base setup.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			if(_mobileScrim != null)
			{
				_mobileScrim.gameObject.SetActive(false);
			}
			_doorsClosed = false;
		}
		//-----------------------------------------------------------------------
	    // Helper methods
		
	    // Animation id list - the index in this list must match the animation id in transistion.
	    public enum eAnimationList
	    {
		    /// <summary>
		    /// None is -1, so Intro is 0, DoorsOpen 1, DoorsClose 2, CameraBack 3 and so on;
		    /// inserting a member shifts every later id.
		    /// </summary>
		    None = -1,
		    Intro,
		    DoorsOpen,
		    DoorsClose,
		    CameraBack,          // Cameras back from switch mode to front end state
		    InitState,
            FlipStart,
            FlipEnd,
            CameraForward
	    }
		
		/// <summary>
		/// Hashes of full-path Animator state names in the base layer, comparable with a state's
		/// full path hash.
		/// </summary>
		public static readonly int IntroStateHash = Animator.StringToHash("Base Layer.Intro");
		public static readonly int DoorsOpen = Animator.StringToHash("Base Layer.DoorsOpen");
		public static readonly int DoorsClose = Animator.StringToHash("Base Layer.DoorsClose");
		public static readonly int PullBackCamera = Animator.StringToHash("Base Layer.PullBackCamera");
		public static readonly int InitState = Animator.StringToHash("Base Layer.InitState");

        public enum eAnimationControllerType
        { 
            /// <summary>
            /// Used as the index into _animationController, matching its element order.
            /// </summary>
            Stadium = 0,              //equal to value 0
            Cameras,                //equal to value 1
        }
	}
}
