/*
 * Drives one team-selection side panel: the team description text, colour and 3D logo, the player
 * and side labels, ranked-mode messages, the gamer tag, a lock-info box and a scrollable uniform
 * picker. SetPanelState switches between the description and uniform panels, and leaving uniform
 * navigation tears the uniform list down. SetUniformMenu builds the scroll list, subscribes to its
 * events and hands a focus grid to the shared focus controller for one device. ResetUniformMenu
 * undoes all three, and it runs whenever the uniform panel is hidden or the object is destroyed.
 * Uniform focus and selection reach listeners through OnUniformFocused and OnUniformChanged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Game;

public class TeamPanel : MonoBehaviour
{
	/// <summary>
	/// Applied to every uniform scroll list that SetUniformMenu builds.
	/// </summary>
	protected const float											kScrollingDuration = 0.1f;

	[SerializeField]
	protected GameObject											_uniformRendererPrefab;
	[SerializeField]
	protected GameObject											_teamDescriptionPanel;
	[SerializeField]
	protected GameObject											_uniformPanel;
	[SerializeField]
	protected GameObject											_readyPanel;
	[SerializeField]
	protected UILabel												_teamName;
	[SerializeField]
	protected UILabel												_playerTag;
	[SerializeField]
	protected UILabel												_teamCity;
	[SerializeField]
	protected UILabel												_teamSide;
	[SerializeField]
	protected GameObject											_teamLogoContainer;
	[SerializeField]
	protected Renderer												_panelRenderer;
	[SerializeField]
	protected Renderer												_playerNamePieceRenderer;

	[SerializeField]
	protected GameObject											_lockInfoPanel;
	[SerializeField]
	protected UILabel												_lockInfoTitle;
	[SerializeField]
	protected UILabel												_lockInfoSubtitle;
	[SerializeField]
	protected UILabel												_lockInfo;

	[SerializeField]
	protected GameObject											_gamerTagContainer;
	[SerializeField]
	protected UILabel												_gamerTagLabel;
	[SerializeField]
	protected UITexture												_gamerTagTexture;

	[SerializeField]
	protected UILabel												_rankedModeTitle;
	[SerializeField]
	protected UILabel												_rankedModeDescription;
	[SerializeField]
	protected UILabel												_rankedLookingForOpponent;
	[SerializeField]
	protected UISprite												_rankedLookingForOpponentIcon;
	
	protected readonly Vector3										kUniformButtonDelta = new Vector3(0.0f, -115.0f, 0.0f);

	/// <summary>
	/// The device whose focus group this panel registered. Invalid means no group is held, so
	/// ResetUniformMenu skips clearing focus.
	/// </summary>
	protected GameFramework.Device									_currentDevice;
	protected UIScrollList<UniformSelectionData>					_uniformScrollList;
	/// <summary>
	/// The focus grid for the uniform renderers: one inner list per renderer, each holding only
	/// that renderer's GameObject.
	/// </summary>
	protected List<List<GameObject>>								_uniformNav;

	public delegate void												UniformChanged( TeamPanel source, int dataId );
	/// <summary>
	/// Both events start with empty delegates, so they can be raised without a null check.
	/// </summary>
	public event UniformChanged 										OnUniformChanged = delegate {};
	
	public delegate void												UniformFocused( TeamPanel source, int dataId );
	public event UniformFocused 										OnUniformFocused = delegate {};

	/// <summary>
	/// The prefab remembered by SetDescription(TeamData), so SetPanelVisibility can recreate the
	/// logo when the panel is shown again. It is null after Reset3DLogo or when the logo came from
	/// Set3DLogo or the two-argument SetDescription.
	/// </summary>
	private GameObject												_logo3DPrefab;
	/// <summary>
	/// The logo instance under _teamLogoContainer that RemoveLogoFromContainer destroys.
	/// </summary>
	private GameObject												_instantiatedLogo;
	private TeamSide												_teamSideValue;

	#region MonoBehaviour

	public GameObject ReadyPanel 
	{
		get { return _readyPanel; }
	}


	private TeamSelectionView.PlayerState State { get; set; }
	/// <summary>
	/// Puts every part of the panel into its empty default: no side, cleared description and ranked
	/// texts, a blank white player name, team navigation, lock info hidden, and no focus device.
	/// </summary>
	void Awake()
	{
		SetTeamSide( TeamSide.None );
		ResetDescription();
		ResetRankedDescription();
		SetPlayerName( string.Empty, Color.white );
		this.SetPanelState( TeamSelectionView.PlayerState.eTeamNav );
		this.SetLockInfoPanelVisibility( false );
		_currentDevice = GameFramework.Device.Invalid;
	}
	#endregion

	public void SetPanelState( TeamSelectionView.PlayerState state )
	{
		State = state;
		// Team navigation and ready both show the description, and switching to either also
		// discards any uniform list and its focus group.
		if( state == TeamSelectionView.PlayerState.eTeamNav
		|| state == TeamSelectionView.PlayerState.eReady )
		{
			if( _uniformPanel != null )
			{
				_uniformPanel.SetActive( false );
				ResetUniformMenu();
			}
			if( _teamDescriptionPanel != null )
			{
				_teamDescriptionPanel.SetActive( true );
			}
		}
		else if( state == TeamSelectionView.PlayerState.eUniformNav )
		{
			// The uniform list itself is built separately, by SetUniformMenu.
			if( _teamDescriptionPanel != null )
			{
				_teamDescriptionPanel.SetActive( false );
			}
			if( _uniformPanel != null )
			{
				_uniformPanel.SetActive( true );
			}
		}
	}
	

	public void SetPanelVisibility( bool isVisible )
	{
		// Only a logo remembered from SetDescription(TeamData) is rebuilt. Hiding destroys the
		// instance; showing first destroys the tracked instance if the container has any children,
		// then instantiates the prefab again.
		if (_logo3DPrefab != null)
		{
			if (!isVisible)
			{
				RemoveLogoFromContainer ();
			}
			else
			{
				if (_teamLogoContainer != null && _teamLogoContainer.transform.childCount > 0)
					RemoveLogoFromContainer();
				
				AddLogoToContainer (_logo3DPrefab);
			}
		}

		// Hiding during uniform navigation drops the uniform list and releases focus before the
		// GameObject is deactivated.
		if( State == TeamSelectionView.PlayerState.eUniformNav && !isVisible )
			ResetUniformMenu();
		gameObject.SetActive( isVisible );
	}

	/// <summary>
	/// Clears the remembered prefab first, so a logo set this way is not recreated by
	/// SetPanelVisibility.
	/// </summary>
	public void Set3DLogo(GameObject logoPrefab)
	{
		Reset3DLogo();
		AddLogoToContainer(logoPrefab);
	}

	private void AddLogoToContainer(GameObject logoPrefab)
	{
		if ( logoPrefab != null && _teamLogoContainer != null )
		{
			_instantiatedLogo = NGUITools.AddChild(_teamLogoContainer, logoPrefab);
		}
	}

	public void Reset3DLogo()
	{
		RemoveLogoFromContainer();
		_logo3DPrefab = null;
	}

	private void RemoveLogoFromContainer()
	{
		if( _instantiatedLogo != null )
		{
			Destroy( _instantiatedLogo );
		}
	}

	public void ResetDescription()
	{
		if( _teamName != null )
		{
			_teamName.text = string.Empty;
		}
		if( _teamCity != null )
		{
			_teamCity.text = string.Empty;
		}
		if( _panelRenderer != null )
		{
			// Renderer.materials instantiates the renderer's own materials, so this grey tint does
			// not change the shared material asset. Only the first material is tinted.
			_panelRenderer.materials[ 0 ].color = Color.gray;
		}
		Reset3DLogo();
	}
	
	/// <summary>
	/// A random team shows a fixed localized label and no city, and null data falls back to
	/// ResetDescription. The passed logo is instantiated but not remembered, because Reset3DLogo
	/// has just cleared _logo3DPrefab.
	/// </summary>
	public void SetDescription( TeamData data, GameObject logoPrefab )
	{
		Reset3DLogo();

		if( data != null )
		{
			if( _teamName != null )
			{
				_teamName.text = data.IsRandom ? UILocalization.kRandomizeTeam : data.TeamName.ToUpper();
			}
			if( _teamCity != null )
			{
				_teamCity.text = data.IsRandom ? string.Empty : data.TeamCity;
			}
			if( _panelRenderer != null )
			{
				_panelRenderer.materials[ 0 ].color = data.TeamColor;
			}

			if ( _teamLogoContainer != null )
			{
				AddLogoToContainer(logoPrefab);
			}
		}
		else
		{
			ResetDescription();
		}
	}

	/// <summary>
	/// Unlike the two-argument form, this remembers the team's 3D logo prefab so SetPanelVisibility
	/// can restore it. data must be non-null, because data.Team is read after the call.
	/// </summary>
	public void SetDescription(TeamData data)
	{
		Reset3DLogo();

		SetDescription( data, null );

		// The team asset table is indexed by the integer value of the team enum.
		_logo3DPrefab = ManagerSingleton<TeamAssets>.Instance.Teams[ (int)data.Team ].Logo3D;
		AddLogoToContainer (_logo3DPrefab);
	}

	public void ResetUniformText()
	{
		// The city label doubles as the uniform-selection caption.
		_teamCity.text = string.Empty;		
	}
	
	public void SetUniformText()
	{
		_teamCity.text = UILocalization.kUniformSelection;
	}

	/// <summary>
	/// Same as ResetDescription, except the panel colour is left unchanged.
	/// </summary>
	public void ResetTeamDescription()
	{
		if( _teamName != null )
		{
			_teamName.text = string.Empty;
		}
		if( _teamCity != null )
		{
			_teamCity.text = string.Empty;
		}
		Reset3DLogo();
	}
	
	/// <summary>
	/// Only the non-animated path acts; with animated set to true, the ready panel is left as it
	/// is.
	/// </summary>
	public void SetReadyFlag( bool isReady, bool animated = false )
	{
		if( !animated && _readyPanel != null )
		{
			_readyPanel.SetActive( isReady );
		}
	}

	public void SetPlayerNameVisibility( bool isVisible )
	{
		if( _playerTag != null )
		{
			_playerTag.gameObject.SetActive( isVisible );
			// The name plate renderer is toggled together with the tag, under the same check on
			// _playerTag.
			_playerNamePieceRenderer.gameObject.SetActive( isVisible );
		}
	}
	
	public void SetPlayerName( string playerName, Color playerColor )
	{
		if( _playerTag != null )
		{
			_playerTag.text = playerName;
			_playerTag.color = playerColor;
		}
	}

	public void SetTeamSideVisibility( bool isVisible )
	{
		if( _teamSide != null )
		{
			_teamSide.gameObject.SetActive( isVisible );
		}
	}
	
	public void SetTeamSide( TeamSide side )
	{
		_teamSideValue = side;
		if( _teamSide != null )
		{
			// None clears the label; any side other than Home shows the away text.
			_teamSide.text = side == TeamSide.None ? string.Empty : side == TeamSide.Home ? UILocalization.kTeamHome : UILocalization.kTeamAway;
		}
	}
	
	public TeamSide GetTeamSide()
	{
		return _teamSideValue;
	}

	/// <summary>
	/// Visibility and content are set separately, since SetLockInfo only fills in the texts.
	/// </summary>
	public void SetLockInfoPanelVisibility( bool isVisible )
	{
		_lockInfoPanel.SetActive( isVisible );
	}

	public void SetLockInfo( string info )
	{
		_lockInfoTitle.text = UILocalization.kRBIChallenge.ToUpper();
		_lockInfoSubtitle.text = UILocalization.kHowToUnlock;
		_lockInfo.text = info;
	}

	public void SetUniformMenu( TeamData data, GameFramework.Device device, bool isHome, int selectedIndex, bool withFocus = true )
	{
		List<UniformSelectionData> uniformList = new List<UniformSelectionData>();
		for (int i = 0; i < data.UniformsData.Count; i++)
		{
			// A home team skips the entry at the index of eUniformType.Away, and an away team
			// skips the one at eUniformType.Home. All other entries keep their order.
			if ((!isHome || i != (int)eUniformType.Away) && (isHome || i != (int)eUniformType.Home))
			{
				uniformList.Add(data.UniformsData[i]);
			}
		}

		// Tears down any earlier list and focus group before the new one is built.
		ResetUniformMenu();

		_uniformScrollList = new UIScrollList<UniformSelectionData>( _uniformPanel, _uniformRendererPrefab, 3, kUniformButtonDelta, false);
		_uniformScrollList.SetData( uniformList );
		
		_uniformScrollList.ScrollingDuration = kScrollingDuration;
		
		// This handler is removed in ResetUniformMenu, so each list carries one subscription from
		// this panel.
		_uniformScrollList.OnScrollListEvent += OnScrollListEvent;

		int fixedSelectedIndex;
		// selectedIndex counts over the full uniform table, while the list has one entry fewer, so
		// any positive index shifts down by one. For example, selectedIndex 3 selects list slot 2,
		// and 0 stays 0.
		if (selectedIndex > 0)
		{
			fixedSelectedIndex = selectedIndex - 1; // exclude Home uniform
		}
		else
		{
			fixedSelectedIndex = selectedIndex;
		}
		_uniformScrollList.SetSelectedIndex( fixedSelectedIndex );
		
		_uniformNav = new List<List<GameObject>>();
		// Each renderer becomes its own row in the focus grid. Its Selected flag is set when its
		// data Id, mapped the same way (Id 3 becomes 2, Id 0 stays 0), equals the shifted selected
		// index.
		for( int i = 0; i < _uniformScrollList.Renderers.Count; ++i )
		{
			_uniformNav.Add( new List<GameObject>() { _uniformScrollList.Renderers[ i ].gameObject } );

			UIUniformRenderer renderer = _uniformScrollList.Renderers[ i ] as UIUniformRenderer;

			int fixedRendererDataId;
			if (renderer.Data.Id == 0)
			{
				fixedRendererDataId = 0;
			}
			else // excluding Home uniform
			{
				fixedRendererDataId = renderer.Data.Id - 1;
			}
			renderer.Selected = fixedRendererDataId == fixedSelectedIndex;
		}

		// Focus always lands on the first renderer, whichever uniform is marked selected.
		if( withFocus )	
		{
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup( _uniformNav, device, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric, true, false );
			UIScreenViewMgr.Instance.FocusController.SetFocus( _uniformNav[ 0 ][ 0 ], device, true, false );
		}
		// Recorded even without focus, so ResetUniformMenu and SetUniformFocus use this device.
		_currentDevice = device;
	}

	/// <summary>
	/// Re-registers the stored focus grid for the last device. It does nothing before
	/// SetUniformMenu or after ResetUniformMenu, when _uniformNav is null.
	/// </summary>
	public void SetUniformFocus()
	{
		if(	_uniformNav != null && 
			_uniformNav[ 0 ][ 0 ] != null )
		{
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup( _uniformNav, _currentDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric, true, false );
			UIScreenViewMgr.Instance.FocusController.SetFocus( _uniformNav[ 0 ][ 0 ], _currentDevice, true, false );
		}
	}

	/// <summary>
	/// obj carries the item's position in the scroll list data. Focusing shows or hides the lock
	/// box and reports the uniform as both changed and focused, so locked uniforms are previewed
	/// too. Selecting reports a change only for unlocked uniforms and plays an error sound
	/// otherwise.
	/// </summary>
	protected void OnScrollListEvent( eScrollListEvents scrollListEvent, UIScrollList<UniformSelectionData> scrollList, GameFramework.Device device, System.Object obj )
	{		
		UniformSelectionData data = null;
		
		switch( scrollListEvent )
		{
			case eScrollListEvents.ItemFocused:

				data = _uniformScrollList.Data[ (int)obj ];

				SetLockInfoPanelVisibility( data.IsLocked );
				if( data.IsLocked )
				{
					// Trial mode gets a generic full-game message; otherwise the unlock text comes
					// from a localization key built from the prefix and the uniform value.
					if( Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode )
					{
						SetLockInfo( UILocalization.kNeedFullGame );
					}
					else
					{
						SetLockInfo( Localization.Get(UIConfig.kLockableUniformPrefix + data.Uniform ) );
					}
				}
				
				OnUniformChanged( this, data.Id );
				OnUniformFocused( this, data.Id );
				break;
			
			case eScrollListEvents.ItemSelected:
				data = _uniformScrollList.Data[ (int)obj ];
				// Marks only this renderer; the Selected flags of other renderers are not cleared
				// here.
				SetVisualUniformSelection( (int)obj );
				if( !data.IsLocked )
				{
					OnUniformChanged( this, data.Id );
				}
				else
				{
					UISound.Play( UISound.SoundType.eError, UISound.SoundEvent.eGeneric );
				}
				
				break;
		}
	}
	/// <summary>
	/// uniformId is a position in the scroll list, not a data Id.
	/// </summary>
	public void SetVisualUniformSelection( int uniformId )
	{	
		UniformSelectionData data = _uniformScrollList.Data[ uniformId ];
		UIUniformRenderer renderer = _uniformScrollList.Renderers[ uniformId ] as UIUniformRenderer;
		renderer.Selected = !data.IsLocked;
	}
	
	/// <summary>
	/// Does nothing when no list exists. Otherwise it clears focus and the focus group for the
	/// stored device, unhooks the event, resets the list and drops the navigation grid.
	/// </summary>
	public void ResetUniformMenu()
	{		
		if( _uniformScrollList != null )
		{			
			if( _currentDevice != GameFramework.Device.Invalid )
			{
				UIScreenViewMgr.Instance.FocusController.SetFocus( null, _currentDevice, true, false );
				UIScreenViewMgr.Instance.FocusController.ResetFocusGroup( _currentDevice );
				_currentDevice = GameFramework.Device.Invalid;
			}
			
			_uniformScrollList.OnScrollListEvent -= OnScrollListEvent;
			_uniformScrollList.Reset();
			_uniformScrollList = null;
			_uniformNav = null;
		}
	}

	/// <summary>
	/// A linear search that returns the renderer of the first matching item, or null when the
	/// uniform was filtered out. It needs a built list, because _uniformScrollList is read
	/// directly.
	/// </summary>
	public GameObject GetButtonFromUniform( eUniform uniform )
	{
		for( int number = 0; number < _uniformScrollList.Data.Count; ++number )
		{
			if( _uniformScrollList.Data[ number ].Uniform == uniform )
			{
				return _uniformScrollList.Renderers[ number ].gameObject;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the renderer's data Id rather than its list position, or -1 when the uniform is
	/// absent.
	/// </summary>
	public int GetUniformIdFromUniform( eUniform uniform )
	{
		for( int number = 0; number < _uniformScrollList.Data.Count; ++number )
		{
			if( _uniformScrollList.Data[ number ].Uniform == uniform )
			{
				UIUniformRenderer renderer = _uniformScrollList.Renderers[ number ] as UIUniformRenderer;
				return renderer.Data.Id;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Releases focus and the list, then destroys any logo instance.
	/// </summary>
	void OnDestroy()
	{
		ResetUniformMenu();
		Reset3DLogo();
	}

	/// <summary>
	/// Initial and LookingForOpponent both clear the team description and hide the player name and
	/// side before writing their own texts, and nothing here shows them again. NoOpponentFound
	/// changes nothing, while None and OpponentFound only clear the ranked texts.
	/// </summary>
	public void SetRankedDescription( TeamSelectionView.eRankedState rankedState, GameObject logoPrefab = null )
	{
		switch( rankedState )
		{
		case TeamSelectionView.eRankedState.eNone:
			ResetRankedDescription();
			break;
		case TeamSelectionView.eRankedState.eInitial:
			ResetDescription();

			SetPlayerNameVisibility( false );
			SetTeamSideVisibility( false );
			ResetRankedDescription();
			_rankedModeTitle.text = UILocalization.kOnlineRankedModeTitle;
			_rankedModeDescription.text = UILocalization.kOnlineRankedModeDescription;

			break;
		case TeamSelectionView.eRankedState.eLookingForOpponent:

			ResetDescription();

			SetPlayerNameVisibility( false );
			SetTeamSideVisibility( false );
			ResetRankedDescription();

			_rankedLookingForOpponent.text = UILocalization.kOnlineRankedLookingForOpponent;
			_rankedLookingForOpponentIcon.gameObject.SetActive( true );

			break;
		case TeamSelectionView.eRankedState.eNoOpponentFound:
			break;
		case TeamSelectionView.eRankedState.eOpponentFound:
			ResetRankedDescription();
			break;
		}
	}

	private void ResetRankedDescription()
	{
		if( _rankedModeTitle != null )
		{
			_rankedModeTitle.text = string.Empty;
		}
		if( _rankedModeDescription != null )
		{
			_rankedModeDescription.text = string.Empty;
		}
		if( _rankedLookingForOpponent != null )
		{
			_rankedLookingForOpponent.text = string.Empty;
		}
		if( _rankedLookingForOpponentIcon != null )
		{
			_rankedLookingForOpponentIcon.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// The container is shown on every call. The icon is replaced and shown only when one is given,
	/// so a null icon keeps any earlier one.
	/// </summary>
	public void SetGamerTag( string playerTag, Texture2D playerIcon )
	{
		if( _gamerTagContainer != null )
		{
			_gamerTagContainer.SetActive( true );
		}

		if( _gamerTagLabel != null )
		{
			_gamerTagLabel.text = playerTag;
		}
		if( _gamerTagTexture != null && playerIcon != null )
		{
			_gamerTagTexture.mainTexture = playerIcon;
			_gamerTagTexture.gameObject.SetActive( true );
		}
	}
}
