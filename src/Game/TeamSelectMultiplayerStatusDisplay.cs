/*
 * Shows or hides the matchmaking status overlay on the team-select screen. Both search methods
 * turn on the overlay, backing and label and set localized text, but only the ranked search shows
 * the loading wheel. StopSearchingFor_Opponent turns all four objects off again.
 */
using UnityEngine;

namespace Game
{
public class TeamSelectMultiplayerStatusDisplay : MonoBehaviour
{
	
	[SerializeField] private GameObject _statusOverlay = null;
	[SerializeField] private UISprite _statusBacking = null;
	[SerializeField] private UILabel _statusLabel = null;
	[SerializeField] private GameObject _loadingWheel = null;
	
	public void SearchingFor_RankedOpponent()
	{
		_statusOverlay.SetActive( true );
		_statusBacking.gameObject.SetActive( true );
		_statusLabel.gameObject.SetActive( true );
		_loadingWheel.SetActive( true );
		
		_statusLabel.text = UILocalization.kOnlineRankedLookingForOpponent;
	}
	
	public void SearchingFor_FriendlyOpponent()
	{
		_statusOverlay.SetActive( true );
		_statusBacking.gameObject.SetActive( true );
		_statusLabel.gameObject.SetActive( true );
		// A friendly lobby wait shows only the text, with no spinning wheel.
		_loadingWheel.SetActive( false );
		
		_statusLabel.text = UILocalization.kFriendlyWaitingToJoinLobby;
	}
	
	public void StopSearchingFor_Opponent()
	{
		_statusOverlay.SetActive( false );
		_statusBacking.gameObject.SetActive( false );
		_statusLabel.gameObject.SetActive( false );
		_loadingWheel.SetActive( false );
	}
}
}
