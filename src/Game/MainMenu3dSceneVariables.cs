/*
 * Holds the main menu 3D scene references and gives callers a way to drive its Animators, move the
 * logo between render layers, and switch lights. The Animator array is indexed by
 * eAnimationControllerType values. Playback can go through an integer "Transition" parameter or by
 * jumping straight to a named state. Animation events call back in with an int, which is re-raised
 * to subscribers as On3dSceneAnimationFinished.
 */
using UnityEngine;

namespace Game {
    public class MainMenu3dSceneVariables : MonoBehaviour {
		public enum eAnimationList {
			None = -1,
			StadiumIntro = 0,
			StadiumIdle = 1,
			TeamLogosIntro = 2,
			TeamLogosOutro = 3,
			TeamLogosIdle = 4,
			TeamLogosInitial = 5,
			RingsIntro = 10,
			RingsOutro = 11,
			RingsIdle = 12,
			RingsInitial = 13
		}

		public enum eAnimationControllerType {
			Stadium = 0,
			TeamNamesRings = 1,
			TeamLogos = 2
		}

		public enum eCameraMode {
			Default = 0,
			UI3D=1
		}

		public enum eAnimationState {
			RingsInitial = 0,
			RingsIntro=1,
			RingsIdle=2,
			RingsOutro=3
		}

		[SerializeField]
		private UnityEngine.Animator[] _animationController;

		[SerializeField]
		private UnityEngine.GameObject _rbiLogo;

		[SerializeField]
		private UnityEngine.GameObject _directionalLight;

		[SerializeField]
		private UnityEngine.Vector3 _ui3dLogoPosition = new Vector3( 3.59f, 0.852f, 2.057f ); //previously defined static position for the 3d logo in UI3D mode

		[SerializeField]
		private UnityEngine.Vector3 _ui3dLogoRotation = new Vector3( 0.0f, 120.833f, 0.0f ); //previously defined static rotation for the 3d logo in UI3D mode
	
		[SerializeField]
		private UnityEngine.Vector3 _ui3dLogoScale = new Vector3( 1.0f, 1.0f, 1.0f ); //previously defined static scale for the 3d logo in UI3D mode
	
		public UnityEngine.Animator[] AnimationController { get { return this._animationController; } }
		public UnityEngine.GameObject RbiLogo { get { return this._rbiLogo; } }
		public UnityEngine.GameObject DirectionalLight { get { return this._directionalLight; } }
		public UnityEngine.Vector3 Ui3dLogoPosition		  { get { return _ui3dLogoPosition; } }
		public UnityEngine.Vector3 Ui3dLogoRotation		  { get { return _ui3dLogoRotation; } }
		public UnityEngine.Vector3 Ui3dLogoScale		  { get { return _ui3dLogoScale; } }

		/// <summary>
		/// The empty default delegate means raising the event needs no null check, even with no
		/// subscribers.
		/// </summary>
		public event System.Action<eAnimationList> On3dSceneAnimationFinished = delegate(eAnimationList a) { };

		public void OnAnimationCallback( int animationId ) {
			// Animation events supply the id as an int; for example, 11 arrives as RingsOutro.
			this.On3dSceneAnimationFinished( ( eAnimationList )animationId );
		}

		public void Play3dSceneAnimation( eAnimationControllerType controllerType, eAnimationList animationType ) {
			int controllerIndex = ( int )controllerType;
			int animationIndex = ( int )animationType;

			if( this.AnimationController != null && this.AnimationController.Length > controllerIndex && this.AnimationController[ controllerIndex ] != null ) {
				// The enum value is written straight into the Animator's "Transition" parameter,
				// so RingsIntro sets it to 10. A missing or out-of-range controller is silently
				// ignored.
				this.AnimationController[ controllerIndex ].SetInteger( "Transition", animationIndex );
			}
		}

		private MainMenu3dSceneVariables.eCameraMode _currentCameraMode;
		
		public MainMenu3dSceneVariables.eCameraMode CurrentCameraMode
		{
			get { return _currentCameraMode; }
		}

		private UnityEngine.Vector3 _defaultLogoPosition;

		private UnityEngine.Quaternion _defaultLogoRotation;

		private UnityEngine.Vector3 _defaultLogoScale;
		
		/// <summary>
		/// Names follow eAnimationState order, so AnimationState[(int)eAnimationState.RingsIdle] is
		/// "RingsIdle".
		/// </summary>
		private string[] _animationState = new string[]{"RingsInitial","RingsIntro","RingsIdle","RingsOutro"};

		public string[] AnimationState
		{
			get { return _animationState; }
		}
		
		public void Play3dSceneAnimationDirectly( eAnimationControllerType controllerType, string stateName ) {
			int controllerIndex = ( int )controllerType;
			
			if( this.AnimationController != null && this.AnimationController.Length > controllerIndex && this.AnimationController[ controllerIndex ] != null ) {
				// Jumps straight to the named state, bypassing the "Transition" parameter.
				this.AnimationController[ controllerIndex ].Play(Mecanim.StringToHash(stateName));
			}
		}

		public bool IsCurrentAnimationState( eAnimationControllerType controllerType, string state )
		{
			// Compares the tag hash of base layer 0, not the state name, and has no bounds or null
			// check, unlike the play methods.
			return AnimationController[(int)controllerType].GetCurrentAnimatorStateInfo (0).tagHash == Mecanim.StringToHash (state);
		}
		
		private const string kDefaultLayer = "Default";
		private const string kUi3dLayer = "UI3D";

		public void ApplyUI3DCameraToRBILogo()
		{		
			if (RbiLogo != null) {
				// The render layer change goes through Utilities.SetRenderLayer on the logo's
				// transform, and the mode is recorded only when the logo exists, so with no logo
				// CurrentCameraMode keeps its previous value.
				Utilities.SetRenderLayer (RbiLogo.transform, kUi3dLayer);
				_currentCameraMode = eCameraMode.UI3D;
			}
		}

		public void ApplyDefaultCameraToRBILogo()
		{
			if (RbiLogo != null) {
				Utilities.SetRenderLayer (RbiLogo.transform, kDefaultLayer);
				_currentCameraMode = eCameraMode.Default;
			}
		}

		void ApplyLightMode(eCameraMode camMode)
		{
			// Looks up "UIRoot" by name on each call; the directional light is on only in Default
			// mode, and the spot light only in UI3D mode.
			UI3DLights LightsComponent = GameObject.Find ("UIRoot").GetComponent<UI3DLights> ();
			LightsComponent.DirectionalLight.gameObject.SetActive (camMode == eCameraMode.Default);
			LightsComponent.SpotLight.gameObject.SetActive (camMode == eCameraMode.UI3D);

		}
		
		public void EnableDirectinalLight(bool aEnable)
		{
			DirectionalLight.SetActive (aEnable);			
		}

		void Awake() {
		}
	}
}
