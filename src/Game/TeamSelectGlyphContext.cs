/*
 * Drives one side's glyphs on the team-select screen: the up/down arrows that step through teams
 * or uniforms, the home/away side indicator, the uniform panel, the randomize button and a
 * multiplayer name tag. An arrow click passes this side and a step of -1 or +1 to the shared team
 * selection view, then plays a short scale pulse on that arrow. Entering uniform mode records each
 * object it touches with its prior active state and rebinds the arrow handlers. Leaving uniform
 * mode restores those states and the team handlers, so enable and disable calls must alternate. A
 * side toggle sets an animating flag that stays true until its grow-then-shrink tween chain ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{

public class TeamSelectGlyphContext : MonoBehaviour
{
	[SerializeField] private UILabel _sideText = null;
	[SerializeField] private UISprite _upArrow;
	[SerializeField] private UISprite _downArrow;
	[SerializeField] private GameObject _uniformObj = null;
	[SerializeField] private UILabel _uniformTypeLabel;
	[SerializeField] private UILabel _uniformSelectLabel;
	[SerializeField] private UISprite _uniformSelectPrompt;
	[SerializeField] private GameObject _mpGTBacking = null;
	[SerializeField] private UILabel _mpGTLabel = null;
	/// <summary>
	/// Which side this glyph set serves; every call into the team selection view passes it along.
	/// </summary>
	[SerializeField] private eTeamSelectSide _side;
	/// <summary>
	/// Seconds for each half of a press pulse, so a full grow-and-shrink lasts 0.2 seconds.
	/// </summary>
	private readonly float kButtonPressAnimDuration = .1f;
	private readonly Vector3 kButtonPressedMaxScale = new Vector3( 1.5f, 1.5f, 1.5f );
	private readonly Vector3 kSideTextMaxScale = new Vector3( 1.15f, 1.15f, 1.15f );
	/// <summary>
	/// Set when a side-press tween starts and cleared only when its shrink tween finishes; exposed
	/// through IsAnimating.
	/// </summary>
	private bool _isAnimating = false;
	/// <summary>
	/// Starts as None, so the first ToggleSide yields Home, because any value other than Home flips
	/// to Home.
	/// </summary>
	private TeamSide _teamSide = TeamSide.None;
	[SerializeField] private UISprite _playerTag = null;
	[SerializeField] private GameObject _homeAwayObj = null;
	[SerializeField] private GameObject _sideObj = null;
	[SerializeField] private Vector3 kSideTextScaledPosition;
	[SerializeField] private Vector3 kSideTextOriginalPosition;
	[SerializeField] private UIButton _sideToggleButton = null;
	[SerializeField] private UIButton _randomizeBtn = null;
	[SerializeField] private UILabel _randomizeBtnLabel;
	
	private readonly Color kArrowActiveColor = new Color( 0.99609375f, 0.8671875f, 0, 1 );
	private readonly Color kArrowInActiveColor = new Color( 0, 0, 0, 1 );
	private readonly Color kInActivePlayerColor = new Color( 0, 0, 0, 1 );
	private readonly float kHomeAndAwayBoxOffset;
	
	/// <summary>
	/// Maps each object changed by uniform mode to its activeSelf before the change; filled on
	/// entering uniform mode and emptied on leaving it.
	/// </summary>
	private Dictionary<GameObject, bool> _previouslyActive = new Dictionary<GameObject, bool>();

	public TeamSide TeamSide
	{
		get { return _teamSide; }
		set
		{
			// Setting the side refreshes the label at once with the upper-cased localized name.
			_teamSide = value;
			_sideText.text = _teamSide.ToLocalizedString().ToUpper();
		}
	}

	public bool IsAnimating
	{
		get {
			return _isAnimating;
		}
	}

	void Start()
	{
		// Start binds the team-scroll handlers; uniform mode later replaces them by clearing
		// onClick.
		EventDelegate.Add( _upArrow.gameObject.GetComponent< UIButton >().onClick, OnScrollUpClicked, false);
		EventDelegate.Add( _downArrow.gameObject.GetComponent< UIButton >().onClick, OnScrollDownClicked, false);
	}
	
	private void OnDestroy()
	{
		EventDelegate.Remove( _upArrow.gameObject.GetComponent< UIButton >().onClick, OnScrollUpClicked);
		EventDelegate.Remove( _downArrow.gameObject.GetComponent< UIButton >().onClick, OnScrollDownClicked);
	}

	public void SetTeamSelectGlyphsActive( bool isActive )
	{
		// StartCoroutine needs an active GameObject, so an inactive one gets the new colors
		// immediately instead of after the frame ends.
		if( gameObject.activeInHierarchy )
		{
			StartCoroutine( WaitUntilEndOfFrameToRender( isActive ) );
		}
		else
		{
			if( isActive )
			{
				_upArrow.color = kArrowActiveColor;
				_downArrow.color = kArrowActiveColor;
				_playerTag.color = kArrowActiveColor;
			}
			else
			{
				_upArrow.color = kArrowInActiveColor;
				_downArrow.color = kArrowInActiveColor;
				_playerTag.color = kInActivePlayerColor;
			}
		}
	}
	
	public void SetMultiplayerGlyphsActive( GameFramework.Device playerDevice )
	{
		_mpGTBacking.SetActive( true );
		_mpGTLabel.gameObject.SetActive( true );
		// The tag text is the device name looked up by MenuComponent.
		_mpGTLabel.text = MenuComponent.GetDeviceName( playerDevice );
	}
	
	public void SetMultiplayerGlyphsActive( string name )
	{
		_mpGTBacking.SetActive( true );
		_mpGTLabel.gameObject.SetActive( true );
		_mpGTLabel.text = name;
	}
	
	public void SetMultiplayerGlyphsInactive()
	{
		_mpGTBacking.SetActive( false );
		_mpGTLabel.gameObject.SetActive( false );
	}
	
	// Delay drawing new arrow colors 
	private IEnumerator WaitUntilEndOfFrameToRender( bool isActive )
	{
		// Waits until this frame has finished rendering, so the new colors first show on the next
		// frame.
		yield return new WaitForEndOfFrame();
		if( isActive )
		{
			_upArrow.color = kArrowActiveColor;
			_downArrow.color = kArrowActiveColor;
			_playerTag.color = kArrowActiveColor;
		}
		else
		{
			_upArrow.color = kArrowInActiveColor;
			_downArrow.color = kArrowInActiveColor;
			_playerTag.color = kInActivePlayerColor;
		}
	}

	void SetActiveAndRecordPrevious( GameObject obj, bool active )
	{
		// Dictionary.Add throws if the object is already recorded, so enabling uniform mode twice
		// without disabling it in between throws.
		_previouslyActive.Add( obj, obj.activeSelf );
		obj.SetActive( active );
	}
	
	public void SetUniformSelectGylphsActive( bool isActive )
	{
		_uniformObj.SetActive(isActive);

		if (isActive)
		{
			// Disables HomeAndAway box/arrows as well as the randomize button
			SetActiveAndRecordPrevious( _homeAwayObj, false ); 
			SetActiveAndRecordPrevious( _sideObj, false );
			// Arrows are forced visible even if HideTeamSelectArrows hid them; their earlier state
			// is restored on exit.
			SetActiveAndRecordPrevious( _upArrow.gameObject, true );
			SetActiveAndRecordPrevious( _downArrow.gameObject, true );
			SetActiveAndRecordPrevious( _randomizeBtn.gameObject, false );

			// Clear removes every onClick delegate, including any bound elsewhere, before the
			// uniform-step handlers are added.
			_upArrow.gameObject.GetComponent<UIButton>().onClick.Clear();	
			_downArrow.gameObject.GetComponent<UIButton>().onClick.Clear();	
			EventDelegate.Add( _upArrow.gameObject.GetComponent< UIButton >().onClick, OnScrollUpUniformClicked, false);
			EventDelegate.Add( _downArrow.gameObject.GetComponent< UIButton >().onClick, OnScrollDownUniformClicked, false);
		}
		else
		{
			foreach( KeyValuePair<GameObject, bool> kv in _previouslyActive )
			{
				// Puts each object back to the activeSelf it had before uniform mode began.
				kv.Key.SetActive( kv.Value );
			}
			
			// Emptying the map lets the next enable Add the same objects again.
			_previouslyActive.Clear();

			_upArrow.gameObject.GetComponent<UIButton>().onClick.Clear();	
			_downArrow.gameObject.GetComponent<UIButton>().onClick.Clear();	
			EventDelegate.Add( _upArrow.gameObject.GetComponent< UIButton >().onClick, OnScrollUpClicked, false);
			EventDelegate.Add( _downArrow.gameObject.GetComponent< UIButton >().onClick, OnScrollDownClicked, false);
		}
	}

	public void SetUniformLabel( string labelText )
	{
		_uniformTypeLabel.text = labelText.ToUpper();
	}

	public void SetSelectLabel( string labelText )
	{
		_uniformSelectLabel.text = labelText.ToUpper();
	}

	public void SetPlatformAtlas( UIAtlas atlas )
	{
		_uniformSelectPrompt.atlas = atlas;
		_sideObj.GetComponent<UISprite>().atlas = atlas;
		// MakePixelPerfect resizes each sprite to its native size in the newly assigned atlas.
		_uniformSelectPrompt.MakePixelPerfect();
		_sideObj.GetComponent<UISprite>().MakePixelPerfect();
	}
	
	public void ToggleSide( bool sidePressed )
	{
		if( _sideText.gameObject != null )
		{
			// Flips Home to Away; Away or None becomes Home.
			if( _teamSide == TeamSide.Home )
			{
				_sideText.text = TeamSide.Away.ToLocalizedString().ToUpper();
				_teamSide = TeamSide.Away;
			}
			else
			{
				_sideText.text = TeamSide.Home.ToLocalizedString().ToUpper();
				_teamSide = TeamSide.Home;
			}
			
			// The side animation runs only when sidePressed is true; the label and value flip
			// either way.
			OnIndicatorPressed( sidePressed );
		}
	}
	
	public void ScrollUp()
	{
		// Resets the arrow to scale 1 first, so repeated clicks always pulse from rest.
		_upArrow.gameObject.transform.localScale = Vector3.one;
		TweenScale _tween = TweenScale.Begin( _upArrow.gameObject, kButtonPressAnimDuration, kButtonPressedMaxScale );
		_tween.PlayForward();
		// The final true makes the delegate one-shot, so it is removed after firing and handlers
		// do not pile up on the tween.
		EventDelegate.Add( _tween.onFinished, ScrollUpFinished, true );
	}
	
	void ScrollUpFinished()
	{
		// Snaps the arrow to the peak scale, then tweens it back to 1 over the same duration.
		_upArrow.gameObject.transform.localScale = kButtonPressedMaxScale;
		TweenScale.Begin( _upArrow.gameObject, kButtonPressAnimDuration, new Vector3( 1, 1, 1 ) );
	}
	
	public void ScrollDown()
	{
		// Unlike ScrollUp, the tween starts from the arrow's current scale.
		TweenScale _tween = TweenScale.Begin( _downArrow.gameObject, kButtonPressAnimDuration, kButtonPressedMaxScale );
		_tween.PlayForward();
		EventDelegate.Add( _tween.onFinished, ScrollDownFinished, true );
	}

	public void HideTeamSelectArrows()
	{
		_upArrow.gameObject.SetActive(false);
		_downArrow.gameObject.SetActive(false);
	}

	public void HideHomeAndAwayArrows()
	{
		_sideObj.SetActive(false);
	}

	public void HideHomeAndAwayBox()
	{
		_homeAwayObj.SetActive(false);
		Vector3 downArrowPosition = _downArrow.transform.localPosition;
		downArrowPosition.y = downArrowPosition.y - kHomeAndAwayBoxOffset; 
 		_downArrow.transform.localPosition = downArrowPosition;
	}

	public void DisableHomeAwayButton()
	{
		if( _homeAwayObj.GetComponent< UIButton >() != null )
		{
			_homeAwayObj.GetComponent< UIButton >().isEnabled = false;
		}
	}

	public void HideRandomizeButton()
	{
		// The arrow is hidden only if a UIButton component is found on the randomize button.
		if( _randomizeBtn.GetComponent< UIButton >() != null ) 
		{
			 _randomizeBtn.gameObject.SetActive(false);
		}
	}
	
	void ScrollDownFinished()
	{
		_downArrow.gameObject.transform.localScale = kButtonPressedMaxScale;
		TweenScale.Begin( _downArrow.gameObject, kButtonPressAnimDuration, new Vector3( 1, 1, 1 ) );
	}
	
	void OnIndicatorPressed( bool sidePressed )
	{
		if( sidePressed )
		{
			_isAnimating = true;
			// Grows the side object to 1.15; when that ends, OnIndicatorPressedFinished shrinks it
			// to 1, and OnAnimationFinished then clears the flag.
			TweenScale _sideTween = TweenScale.Begin( _sideObj.gameObject, kButtonPressAnimDuration, kSideTextMaxScale ); 
			EventDelegate.Add( _sideTween.onFinished, OnIndicatorPressedFinished, true );
		}
	}
	
	void OnIndicatorPressedFinished()
	{
		TweenScale _sideTween = TweenScale.Begin( _sideObj.gameObject, kButtonPressAnimDuration, Vector3.one ); 
		EventDelegate.Add( _sideTween.onFinished, OnAnimationFinished, true );
	}
	
	void OnAnimationFinished()
	{
		_isAnimating = false;
	}
	
	public void OnHomeAwayToggled()
	{
		// The toggle is always issued for the view's primary device, whichever player pressed.
		UIScreenFactory.TeamSelectionViewInstance.ToggleTeamSides( UIScreenFactory.TeamSelectionViewInstance.PrimaryDevice, _side );
	}

	public void OnRandomizeTeam()
	{
		UIScreenFactory.TeamSelectionViewInstance.Randomize( UIScreenFactory.TeamSelectionViewInstance.PrimaryDevice, _side );
	}
	
	public void OnScrollUpClicked()
	{
		// A step of -1 goes up the team list and +1 goes down; the uniform handlers use the same
		// convention.
		UIScreenFactory.TeamSelectionViewInstance.ChangeTeam( _side, -1 );
		ScrollUp();
	}
	
	public void OnScrollDownClicked()
	{
		UIScreenFactory.TeamSelectionViewInstance.ChangeTeam( _side, 1 );
		ScrollDown();
	}
	
	public void OnScrollUpUniformClicked()
	{
		UIScreenFactory.TeamSelectionViewInstance.ChangeUniform( _side, -1 );
		ScrollUp();
	}
	
	public void OnScrollDownUniformClicked()
	{
		UIScreenFactory.TeamSelectionViewInstance.ChangeUniform( _side, 1 );
		ScrollDown();
	}

	public void DisableSideToggle()
	{
		_sideToggleButton.gameObject.SetActive(false);
	}
}

}
