using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// This is the entry point of the game services (Game Center, Google Play Games Services, Amazon...)
/// </summary>
public class GamePlatformServicesManager : MonoBehaviour
{
	/// <summary>
	/// Seconds to wait before asking again after a failed achievement fetch; scores retry after 5
	/// seconds.
	/// </summary>
	private const float _kAchievementsRetryTime = 10.0f;
	private const float _kLeaderboardsRetryTime = 10.0f;
	private const float _kScoresRetryTime = 5.0f;


	public enum LeaderboardScopes
	{
		Global = 0,
		Friends,
	};



	//! Contains informations about a score request
	private class ScoreRequest
	{
		public string LeaderboardType = null;
		public LeaderboardScopes Scope = LeaderboardScopes.Global;

		public ScoreRequest(string leaderboardType, LeaderboardScopes scope)
		{
			this.LeaderboardType = leaderboardType;
			this.Scope = scope;
		}
	};


	//! Static singleton property
	private static GamePlatformServicesManager _sInstance = null;
	/// <summary>
	/// Called with the old ID, then the new one.
	/// </summary>
	public Action<string, string> OnPlayerChanged = null;
	public Action<List<GamePlatformAchievement>> OnAchievementDescriptionsLoaded = null;
	public Action<List<GamePlatformAchievement>> OnAchievementProgressLoaded = null;
	public Action<GamePlatformAchievement> OnAchievementUnlocked = null;
	public Action OnScoresLoaded = null;

	//! Are we using the release (true) or test (false) IDs?
	private bool _useReleaseIDs = false;

	//! The player's data
	private string _playerID = null;

	//! To avoid sending game data for every player
	public bool IsLogged { get { return !string.IsNullOrEmpty(this._playerID) && this.IsPlayerAuthenticated; } }

	private float _nextPlayerChangedCheck = 0.0f;

	//! We need this cache to get the right platform's ID each time we want to do some action
	private GamePlatformServicesData _gamePlatformServicesData = null;


	//! The list of wanted achievements
	private float _askAchievementsDescriptionTime = 0.0f;
	private bool _receivedAchievementsDescription = false;
	private float _askAchievementsProgressTime;
	private List<GamePlatformAchievement> _achievements = new List<GamePlatformAchievement>();
	private bool _sendAchievementsOnNextLogin = false;
	public List<GamePlatformAchievement> Achievements { get { return this._achievements; } }

	//! The list of wanted leaderboards
	private List<GamePlatformLeaderboard> _leaderboards = new List<GamePlatformLeaderboard>();
	/// <summary>
	/// Single.MaxValue means nothing is scheduled; a request sets it to 0 so that the next Update
	/// goes ahead.
	/// </summary>
	private float _askScoresTime = Single.MaxValue;
	private List<ScoreRequest> _wantedLeaderboardScores = new List<ScoreRequest>();
	private Dictionary<string, long> _scoresToPost = new Dictionary<string, long>();
	private bool _sendScoresOnNextLogin = false;
	public List<GamePlatformLeaderboard> Leaderboards { get { return this._leaderboards; } }

	//! Retrieves the current instance, or creates one if inexistent
	public static GamePlatformServicesManager Instance
	{
		get
		{
			// Created on first access when no instance exists in the scene. Awake then keeps it
			// across scene loads.
			if (_sInstance == null)
			{
				var go = new GameObject(typeof(GamePlatformServicesManager).Name);
				_sInstance = go.AddComponent<GamePlatformServicesManager>();
			}
			
			return _sInstance;
		}
	}
	public string PlayerName 
	{ 
		get 
		{ 
			// Always null at this point, so the localized placeholder name is always returned.
			string result = null;
			
			if (result == null)
			{
				result = Localization.Get("PLAYER_NAME");
			}

			return result;
		} 
	}
	/// <summary>
	/// Always true, so IsLogged depends only on whether a player ID is set.
	/// </summary>
	public bool IsPlayerAuthenticated { get { return true; } }
	
	/// <summary>
	/// Initializes object when created
	/// </summary>
	private void Awake()
	{	
		// A second instance does not replace the first one, but it is not destroyed either.
		if (_sInstance == null)
		{
			_sInstance = this;
		}

		DontDestroyOnLoad(this.gameObject);

		// Null when the asset is missing from Resources; the lookup methods then return false or
		// empty, and RetrieveAllLeaderboardScores would throw.
		this._gamePlatformServicesData = Resources.Load("GamePlatformServicesData") as GamePlatformServicesData;


		//! Are we using the release (true) or test (false) IDs?
		this._useReleaseIDs = false;
	}

	public void Start()
	{
		this.RetrieveAchievementDescriptions();
	}

	public void Dispose()
	{
	}
	
	//! Updates object at regular framerate intervals
	public void Update()
	{
		if (Time.time > this._nextPlayerChangedCheck)
		{
			// The new ID is read from the current field, so the comparison below never sees a
			// change.
			string newPlayerId = this._playerID;

			if (newPlayerId != this._playerID)
			{
				var oldPlayerId = this._playerID;
				this._playerID = newPlayerId;

				if(this.OnPlayerChanged != null)
					this.OnPlayerChanged(oldPlayerId, this._playerID);
			}

			// while the user has not logged in, we should check very often, so that we can log them as soon
			// as they are logged in so we can send pending data for them
			if (string.IsNullOrEmpty(this._playerID))
			{
				this._nextPlayerChangedCheck = Time.time + 0.5f;
			}
			// once the user is logged in, we only need to check every 5 seconds to handle the case
			// where the user may have switched to a different account
			else
			{
				this._nextPlayerChangedCheck = Time.time + 5.0f;
			}
		}

		// Everything below runs only with a player signed in; requests made earlier wait here.
		if (this.IsLogged)
		{
			this.UpdateAchievements();
			this.UpdateScores();

			// Each flag is cleared only after its send has run. This makes each queued send happen
			// once per sign-in.
			if (this._sendAchievementsOnNextLogin)
			{
				this.SendAchievements();
				this._sendAchievementsOnNextLogin = false;
			}

			if (this._sendScoresOnNextLogin)
			{
				this.SendScores();
				this._sendScoresOnNextLogin = false;
			}
		}
	}

	//============================================================= Leaderboards/scores


	#region Send data
	public void SendAchievementsAndScores()
	{
		// Only achievements are sent; scores go through SendScores.
		this.SendAchievements();
	}
	#endregion


	#region Retrieve leaderboards
	public void RetrieveAllLeaderboardScores()
	{
		// Only restarts the timer when the queue was empty; otherwise an active cycle keeps its
		// timing.
		if(this._wantedLeaderboardScores.Count == 0)
			this._askScoresTime = 0.0f;

		this._wantedLeaderboardScores.Clear();

		foreach(GamePlatformServicesData.Leaderboard leaderboard in this._gamePlatformServicesData.Leaderboards)
		{
			// Friends is added first, and the queue is served from its end, so Global is fetched
			// first.
			this._wantedLeaderboardScores.Add(new ScoreRequest(leaderboard.Type, LeaderboardScopes.Friends));
			this._wantedLeaderboardScores.Add(new ScoreRequest(leaderboard.Type, LeaderboardScopes.Global));
		}
	}

	public void RetrieveLeaderboardScores(string type, LeaderboardScopes scope)
	{
		if(this._wantedLeaderboardScores.Count == 0)
			this._askScoresTime = 0.0f;

		// Duplicate requests are dropped, matched on both type and scope.
		if(this._wantedLeaderboardScores.Find((ScoreRequest l) => l.LeaderboardType == type && l.Scope == scope) == null)
		{
			this._wantedLeaderboardScores.Add(new ScoreRequest(type, scope));
		}
	}

	//! Retrieves a leaderboard and its leaders
	private void DoRetrieveLeaderboardScores(string type, LeaderboardScopes scope)
	{
		string id;
		// Resolves the ID only; the result is not used further.
		this.GetLeaderboardInfoFromType(type, out id);
	}

	//! Gets the leaderboard type by searching according to its id
	public bool GetLeaderboardInfoFromId(string id, out string type)
	{
		if(this._gamePlatformServicesData != null)
		{
			foreach (GamePlatformServicesData.Leaderboard leaderboard in this._gamePlatformServicesData.Leaderboards)
			{
				if (id == leaderboard.GetId(this._useReleaseIDs))
				{
					type = leaderboard.Type;
					return true;
				}
			}
		}

		type = string.Empty;
		return false;
	}

	//! Gets the leaderboard id by searching according to its type
	public bool GetLeaderboardInfoFromType(string type, out string id)
	{
		if(this._gamePlatformServicesData != null)
		{
			foreach (GamePlatformServicesData.Leaderboard leaderboard in this._gamePlatformServicesData.Leaderboards)
			{
				if (leaderboard.Type == type)
				{
					id = leaderboard.GetId(this._useReleaseIDs);
					return true;
				}
			}
		}

		id = string.Empty;
		return false;
	}

	//! Gets a leaderboard by searching according to its type
	public GamePlatformLeaderboard GetLeaderboard(string type)
	{
		string id;
		if(this.GetLeaderboardInfoFromType(type, out id))
		{
			return this.GetLeaderboardById(id);
		}

		return null;
	}

	//! Gets a leaderboard by searching according to its identifier
	private GamePlatformLeaderboard GetLeaderboardById(string id)
	{
		// Creates and stores an entry on first lookup, so the result is never null for a known ID.
		var leaderboard = this._leaderboards.Find((GamePlatformLeaderboard l) => l.LeaderboardId == id);

		if (leaderboard == null)
		{
			leaderboard = new GamePlatformLeaderboard();
			leaderboard.LeaderboardId = id;
			this._leaderboards.Add(leaderboard);
		}

		return leaderboard;
	}

	//! This event is called when the loading of a leaderboard success
	private void OnRetrieveLeaderboardsSuccessCallback()
	{
	}

	//! This event is called when the loading of a leaderboard fails
	private void OnRetrieveLeaderboardsFailedCallback(string message)
	{
	}
	#endregion

	#region Leaderboard scores
	//! Call this every frame to update the leaderboards
	private void UpdateScores()
	{
		if (Time.time > this._askScoresTime)
		{
			Debug.Log("RetrieveNextLeaderboardScores();");
		    // Set to MaxValue before the request, so the fetch runs once until a callback
		    // schedules it again.
		    this._askScoresTime = Single.MaxValue;

			if(this._wantedLeaderboardScores.Count > 0)
	            this.RetrieveNextLeaderboardScores();
		}
	}

	private bool RetrieveNextLeaderboardScores()
	{
		if (this._wantedLeaderboardScores.Count > 0) // this test is useless, but it's always better to prevent "index out of range error" things...
		{
			// The last element is served first (last in, first out). It is removed only in the
			// success callback.
			this.DoRetrieveLeaderboardScores(
				this._wantedLeaderboardScores[this._wantedLeaderboardScores.Count-1].LeaderboardType,
				this._wantedLeaderboardScores[this._wantedLeaderboardScores.Count-1].Scope);

	        return true;
		}

		return false;
	}
	#endregion

	#region Send scores
	public void SendScores()
	{
		if (this.IsLogged)
		{
			// The pending scores are dropped once the player is signed in.
			this._scoresToPost.Clear();
		}
		else
		{
			this._sendScoresOnNextLogin = true;
		}
	}
	#endregion

	#region Show leaderboards
	public void ShowLeaderboardScreen(string type)
	{
		string id;
		this.GetLeaderboardInfoFromType(type, out id);
	}

	public void ShowAllLeaderboardScreen()
	{
	}
	#endregion

	#region Scores
	public void ReportScore(Game.LeaderboardData.eBoardId boardType, long score)
	{
	}

	//! Used inside your game to save the scores
	public void ReportScore(string id, long score)
	{
		if (string.IsNullOrEmpty(id))
			return;

		long currentScore;
		// Keeps only the highest score per ID. Equal or lower scores leave the queue and the send
		// flag as they are.
		if (!this._scoresToPost.TryGetValue(id, out currentScore) || score > currentScore)
		{
			this._scoresToPost[id] = score;
			this._sendScoresOnNextLogin = true;
		}
	}

	//! When GPGS return the leaderboard score with success do stuff
	private void OnRetrieveScoresSuccessCallback()
	{
		if(this._wantedLeaderboardScores.Count > 0) // this test is useless, but it's always better to prevent "index out of range error" things...
			this._wantedLeaderboardScores.RemoveAt(this._wantedLeaderboardScores.Count-1);
		
		// Chains straight to the next queued request without waiting for the timer.
		this.RetrieveNextLeaderboardScores();
		
		if(this.OnScoresLoaded != null)
			this.OnScoresLoaded();
	}

	//! When GPGS return the leaderboard score with failure do stuff
	private void OnRetrieveScoresFailedCallback(string message)
	{
	    // Retries the same request after 5 seconds, because it was not removed from the queue.
	    this._askScoresTime = Time.time + _kScoresRetryTime;
	}
	#endregion


	//============================================================= Achievements
	#region Show achievements
	//! Called every frame to update achievements
	private void UpdateAchievements()
	{
		if(Time.time > this._askAchievementsDescriptionTime)
		{
			this.DoRetrieveAchievementDescriptions();
			this._askAchievementsDescriptionTime = Single.MaxValue;
		}

		// Progress is fetched only after the descriptions have arrived, so that it has entries to
		// fill in.
		if(Time.time > this._askAchievementsProgressTime && this._receivedAchievementsDescription)
		{
			this.DoRetrieveAchievementProgression();
			this._askAchievementsProgressTime = Single.MaxValue;
		}
	}
	#endregion

	#region Retrieve achievements
	//! Retrieves the list of achievements
	public void RetrieveAchievementDescriptions()
	{
		// Zero makes the next signed-in Update go ahead with the fetch.
		this._askAchievementsDescriptionTime = 0.0f;
	}

	//! Retrieves all achievements descriptions
	private void DoRetrieveAchievementDescriptions()
	{
	}

	//! Retrieves the achievements for the active player
	public void RetrieveAchievementProgression()
	{
		if(!this._receivedAchievementsDescription)
			this.RetrieveAchievementDescriptions();

		this._askAchievementsProgressTime = 0.0f;
	}

	//! Retrieves progression of all achievements
	private void DoRetrieveAchievementProgression()
	{
	}
	#endregion

	#region Send achievements
	public void SendAchievements()
	{
		if (this.IsLogged)
		{

		}
		else
		{
			this._sendAchievementsOnNextLogin = true;
		}
	}
	#endregion

	#region Show achievements
	public void ShowAchievementsScreen()
	{
	}
	#endregion

	#region Achievement progression
	public void ReportAchievementCounter(string type, int progressCounter)
	{
		string id;
		int counters;
		this.GetAchievementInfoFromType(type, out id, out counters);

		if(!string.IsNullOrEmpty(id))
		{
		}
	}

	//! Gets the achievement info from its id by looping through our achievements' list
	public bool GetAchievementInfoFromId(string id, out string type, out int progressCounters)
	{
		if(this._gamePlatformServicesData != null)
		{
			foreach (GamePlatformServicesData.Achievement achievement in this._gamePlatformServicesData.Achievements)
			{
				if (id == achievement.GetId(this._useReleaseIDs))
				{
					type = achievement.Type;
					progressCounters = achievement.ProgressCounters;
					return true;
				}
			}
		}

		type = string.Empty;
		progressCounters = 0;
		return false;
	}

	//! Gets the achievement id by searching according to its type
	public bool GetAchievementInfoFromType(string type, out string id, out int progressCounters)
	{
		if(this._gamePlatformServicesData != null)
		{
			foreach (GamePlatformServicesData.Achievement achievement in this._gamePlatformServicesData.Achievements)
			{
				if (achievement.Type == type)
				{
					id = achievement.GetId(this._useReleaseIDs);
					progressCounters = achievement.ProgressCounters;
					return true;
				}
			}
		}

		id = string.Empty;
		progressCounters = 0;
		return false;
	}

	private void OnRetrieveAchievementDescriptionsSuccessCallback()
	{
	    this._receivedAchievementsDescription = true;

		if(this.OnAchievementDescriptionsLoaded != null)
			this.OnAchievementDescriptionsLoaded(this._achievements);
	}

	private void OnRetrieveAchievementDescriptionsFailedCallback(string message)
	{
	    this._askAchievementsDescriptionTime = Time.time + _kAchievementsRetryTime;
	}

	//! When GPGS return the achievement list with success do stuff
	private void OnRetrieveAchievementProgressSuccessCallback()
	{
		if(this.OnAchievementProgressLoaded != null)
			this.OnAchievementProgressLoaded(this._achievements);
	}

	//! When GPGS return the achievement list with failure do stuff
	private void OnRetrieveAchievementProgressFailedCallback(string message)
	{
	    this._askAchievementsProgressTime = Time.time + _kAchievementsRetryTime;
	}

	public GamePlatformAchievement GetAchievement(string id)
	{
		// Searches the loaded platform list by its Identifier, not by the configured type.
		foreach(GamePlatformAchievement achievement in this._achievements)
		{
			if(achievement.Identifier == id)
				return achievement;
		}

		return null;
	}
	#endregion
}
