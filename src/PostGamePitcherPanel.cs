/*
 * Shows the winning, losing or saving pitcher for one team side after a game, using
 * LastGameStatistics from GlobalData. PopulateData picks the pitcher by comparing _teamSide with
 * the winning and losing sides. It chooses between a win/loss/save record and a strikeout count
 * for the stat line. The name and picture are loaded from the roster type recorded in that side's
 * lineup card. Away panels that are not save panels are mirrored by FlipPanelHorizontally.
 */
using UnityEngine;


public class PostGamePitcherPanel : MonoBehaviour
{

	[SerializeField] private UILabel	_statLabel = null;
	[SerializeField] private UILabel	_statValue = null;
	[SerializeField] private UILabel	_position = null;
	[SerializeField] private UILabel	_name = null;

	[SerializeField] private Game.TeamSide		_teamSide;
	[SerializeField] private UISprite	_teamColorSprite = null;

	[SerializeField]
	private UITexture	_pitcherHeadImage = null;

	[SerializeField]
	private UISprite	_resultBacking = null;
	
	[SerializeField]
	private UILabel		_resultText = null;

	/// <summary>
	/// Marks a panel that shows the save pitcher rather than this side's win or loss pitcher.
	/// </summary>
	[SerializeField]
	private bool _isSavePitcher = false;


	public void PopulateData()
	{
		Game.GameStatistic stats = ManagerSingleton<Game.GlobalData>.Instance.LastGameStatistics;
		Game.eTeam eTeamType = stats.GetTeam(_teamSide);

		// Don't show this panel if we're a save pitch and nobody earns save.
		if (_isSavePitcher)
		{
			// A save panel hides itself when no save was credited (id -1) or its side did not win,
			// so the code below can assume a save pitcher exists on the winning side.
			if (stats.SavePitcherId == -1 || stats.GetWinningTeamSide() != _teamSide)
			{
				gameObject.SetActive(false);
				return;
			}
		}

		UITeamColor teamColor = ManagerSingleton<Game.SimulationDataManager>.Instance.TeamColors.TeamColors[(int)eTeamType];
		_teamColorSprite.color = teamColor.Tint3Color;
		

		_position.text = Game.RBITeamPositionExt.GetPositionShortName(Game.eRBITeamPosition.StartingPitcher);

		// Pitcher name
		string winRecord;
		string loseRecord;
		string saveRecord;
		stats.GetPitcherRecords(out winRecord, out loseRecord, out saveRecord);

		// Only away win/loss panels are mirrored; save panels keep their layout.
		if (_teamSide == Game.TeamSide.Away && _isSavePitcher == false)
			FlipPanelHorizontally();

		int pitcherId;
		int teamIndex;
		int strikeOuts = 0;

		// This side won and this is not a save panel. A save panel on the winning side fails the
		// loss check as well and falls to the last branch.
		if (stats.GetWinningTeamSide() == _teamSide && _isSavePitcher == false)
		{
			pitcherId = stats.WinPitcherId;
			_resultText.text = Game.UILocalization.kPitcherWin;
			_statValue.text = winRecord;
			strikeOuts = ManagerSingleton<Game.GlobalData>.Instance.GameSetup.GetPlayerStatRecord(_teamSide, pitcherId).GetTotalStat(Game.PlayerStats.eStats.StrikeOutsThrown);
			teamIndex = (int)_teamSide;
		}
		else if (stats.GetLosingTeamSide() == _teamSide)
		{
			pitcherId = stats.LosePitcherId;
			_resultText.text = Game.UILocalization.kPitcherLoss;
			_statValue.text = loseRecord;
			strikeOuts = ManagerSingleton<Game.GlobalData>.Instance.GameSetup.GetPlayerStatRecord(_teamSide, pitcherId).GetTotalStat(Game.PlayerStats.eStats.StrikeOutsThrown);
			teamIndex = (int)_teamSide;
		}
		else // No need to check for stats.GetWinningTeamSide() == _teamSide because that's already checked at the begging of this method. This cannot be null.
		{
			// The record lookup and the lineup index use the winning side, which equals _teamSide
			// after the early check.
			pitcherId = stats.SavePitcherId;
			_resultText.text = Game.UILocalization.kPitcherSave;
			_statValue.text = saveRecord;
			Game.TeamSide winningTeamSide = stats.GetWinningTeamSide();
			strikeOuts = ManagerSingleton<Game.GlobalData>.Instance.GameSetup.GetPlayerStatRecord(winningTeamSide, pitcherId).GetTotalStat(Game.PlayerStats.eStats.StrikeOutsThrown);
			teamIndex = (int)winningTeamSide;
		}

		// If a team's starting pitcher has a "W" or "L" mark, the pitching stats show the W/L record.
		bool shouldShowWinLossRecords = stats.ShowWinLossRecords();

		// When records are shown, _statValue keeps the record chosen above. Otherwise it is
		// overwritten with the pitcher's strikeouts from this game.
		if (shouldShowWinLossRecords == true)
		{
			// Show as Stat Name: (something)
			if (_isSavePitcher)
				_statLabel.text = Game.UILocalization.kPlayerStatsSaves;
			else
				_statLabel.text = Game.UILocalization.kSeasonHubPitcherWinLoss;
		}
		else
		{
			// Show as (numeric record): Str Name (like WIN/LOSS)
			_statLabel.text = Game.UILocalization.kPlayerStatsStrikeOut;
			_statValue.text = strikeOuts.ToString();
		}
		
		// The lineup card's roster type decides which player list and picture set the pitcher id
		// is looked up in.
		Game.eRosterType rosterType = stats.LineupCards[teamIndex].RosterType;

		Game.PlayerData pitcher = ManagerSingleton<Game.SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(pitcherId);

		_pitcherHeadImage.mainTexture = ManagerSingleton<Game.TeamAssets>.Instance.GetPlayerPicture(pitcher.Id, rosterType);

		// FirstName must be non-empty.
		_name.text = pitcher.FirstName[0] + ". " + pitcher.LastName;
	}

	
	/// <summary>
	/// Rotating the panel 180 degrees about Y mirrors it. Setting x scale to -1 on the head image
	/// and each label undoes the mirror on them, so text reads normally, and the name is
	/// right-aligned.
	/// </summary>
	void FlipPanelHorizontally()
    {
		transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
		_pitcherHeadImage.transform.localScale = new Vector3(-1, _pitcherHeadImage.transform.localScale.y, _pitcherHeadImage.transform.localScale.z);
		_name.transform.localScale = new Vector3(-1, _name.transform.localScale.y, _name.transform.localScale.z);
		_name.alignment = NGUIText.Alignment.Right;
		_statLabel.transform.localScale = new Vector3(-1, _statLabel.transform.localScale.y, _statLabel.transform.localScale.z);
		_statValue.transform.localScale = new Vector3(-1, _statValue.transform.localScale.y, _statValue.transform.localScale.z);
		_position.transform.localScale = new Vector3(-1, _position.transform.localScale.y, _position.transform.localScale.z);
		_resultText.transform.localScale = new Vector3(-1, _resultText.transform.localScale.y, _resultText.transform.localScale.z);
		
		// Shifts the panel right by the team colour sprite's width, added to its current position.
		this.transform.localPosition = new Vector3(this.transform.localPosition.x + _teamColorSprite.width, this.transform.localPosition.y, this.transform.localPosition.z); 
	}

	void OnDisable()
	{
	}
}
