/*
 * Draws one row of a player stats table and manages its highlight colours for the focused row and
 * the selected column. Columns are numbered with position at 0, name at 1 and stat labels from 2
 * onward. The shared stats view decides whether each stat label shows pitching or batting values.
 * The row subscribes to the focus controller in Awake and unsubscribes in OnDestroy, so a
 * destroyed row is not called back.
 */
using UnityEngine;

namespace Game
{
public class PlayerStatRenderer : UIRenderer<PlayerStatData>
{
	[SerializeField] private UILabel _position= null;
	[SerializeField] private UILabel _playerName= null;
	/// <summary>
	/// Label i shows the stat enum value whose integer is i, in pitching or batting form.
	/// </summary>
	[SerializeField] private UILabel[] _stat= new UILabel[15];
	[SerializeField] private GameObject _highlight= null;

	/// <summary>
	/// Set by the focus events for this row; it decides whether leaving a column restores that
	/// column's normal colour.
	/// </summary>
	private bool isCurrentRowHighlighted = false;
	/// <summary>
	/// Column index shown in white; -1 means no column is selected.
	/// </summary>
	private int currentHighlightedColumnIndex = -1;

	public static readonly int playerNameColumn= 1;
	public static readonly int statStartColumn= 2;
	public static readonly int positionColumn= 0;

	/// <summary>
	/// Normal, non-selected text colour, also used when restoring columns.
	/// </summary>
	private Color blueColor= new Color(.8828125f,.8828125f,.8828125f);
	
	void Awake()
	{
		UIScreenViewMgr.Instance.FocusController.OnFocusEvent += OnFocusEvent;
		UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent += OnUnfocusEvent;
	}
	
	void OnDestroy()
	{
		UIScreenViewMgr.Instance.FocusController.OnFocusEvent -= OnFocusEvent;
		UIScreenViewMgr.Instance.FocusController.OnUnfocusEvent -= OnUnfocusEvent;
	}

	public PlayerStatData Data
	{
		get;
		protected set;
	}
	
	public override void SetData (PlayerStatData obj)
	{
		Data= obj;
		SetVisual();
	}
	
	private void SetVisual()
	{
		_position.text= Data.Position.GetPositionShortName();
		// Shows the first initial and the last name, e.g. "J. Smith".
		_playerName.text= Data.PlayerFirstName[0] + ". " + Data.PlayerLastName;
		
		for(int i= 0; i < _stat.Length; ++i)
		{
			if(UIScreenFactory.PlayerStatsViewInstance.ShowPitchingStats)
			{
				_stat[i].text= Data.GetPitchingStats((PlayerStatData.PitchingScreenStats)i);
			}
			else
			{
				_stat[i].text= Data.GetBattingStats((PlayerStatData.BattingScreenStats)i);
			}
		}
	}
	
	public void SetHighlighted(bool isHighlighted)
	{
		_highlight.SetActive(isHighlighted);
	}
	
	public void OnClick()
	{
		// Moves the stats view's focus to this row by its rank number.
		UIScreenFactory.PlayerStatsViewInstance.SetPlayerStatsFocus(Data.RankNumber);
	}
	
	private void OnFocusEvent(GameObject go, GameFramework.Device device)
	{
		// Every row receives every focus event, so each handler reacts only when the event targets
		// this row.
		if (go == this.gameObject)
		{
			SetHightlightedRowText(blueColor);
			isCurrentRowHighlighted = true;
		}
	}
	
	private void OnUnfocusEvent(GameObject go, GameFramework.Device device)
	{
		if (go == this.gameObject)
		{
			SetHightlightedRowText(blueColor);
			isCurrentRowHighlighted = false;
		}
	}

	public void SetHightlightedRowText(Color newColor)
	{	
		// The selected column is skipped so it stays white while the rest of the row is
		// recoloured.
		if (currentHighlightedColumnIndex != positionColumn)
			_position.color = newColor;

		if (currentHighlightedColumnIndex != playerNameColumn)
			_playerName.color = newColor;
		
		for(int i = 0; i < _stat.Length; ++i)
		{
			// Stat label i sits in column i + 2.
			if(currentHighlightedColumnIndex != i + (statStartColumn))
				_stat[i].color = newColor;
		}		
	}
	
	public void SetHighlightedColumnText(int index)
	{
		// When the row is not focused, the previous column goes back to the normal colour before
		// the new one is whitened.
		if(!isCurrentRowHighlighted)
		{
			if (currentHighlightedColumnIndex == positionColumn)
				_position.color = blueColor;
			else if(currentHighlightedColumnIndex == playerNameColumn)
				_playerName.color = blueColor;
			else if(currentHighlightedColumnIndex > playerNameColumn)
				_stat[currentHighlightedColumnIndex - statStartColumn].color = blueColor;
		}
		if(index == positionColumn)
			_position.color = Color.white;
		else if(index == playerNameColumn)
			_playerName.color = Color.white;
		else if (index > playerNameColumn)
			_stat[index - statStartColumn].color = Color.white;
		currentHighlightedColumnIndex = index;
	}
}
}
