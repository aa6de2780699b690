/*
 * Keeps a debug play-by-play log of a half inning and draws it with immediate-mode GUI.
 * HalfInningReplay owns a list of PlayReplay objects, one per play, and a current index that the
 * navigation methods move; scrolling, record adding and rendering are forwarded to the play at
 * that index. PlayReplay stores PlayerRecord entries and turns each into one or more text lines by
 * indexing its string tables with the record's enum and result values. Its Render lays those lines
 * out top to bottom with a time column, scroll arrows and a bottom margin. The methods check the
 * config debug flag first and skip their work when it is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFramework.debug;

namespace Game.debug
{
	public class HalfInningReplay
	{
		/// <summary>
		/// Reads the list without a guard, so it needs the list that the constructor creates under
		/// the debug flag.
		/// </summary>
		public int NumPlays {
			get { return _plays.Count; }
		}
		public int CurrentPlay {
			get { return _currentPlayIndex; }
		}

		public HalfInningReplay()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				_plays = new List<PlayReplay>();
				// -1 means no play has been added yet; AddNewPlay makes the index valid.
				_currentPlayIndex = -1;
				
				// Get device from Config file to display in play-by-play since all controllers are the same during the half inning
				_offensiveDevice = (int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device;
				_defensiveDevice = (int)ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device;
			}
		}

		public void AddNewPlay()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				_plays.Add(new PlayReplay());
				// The newest play becomes current, e.g. after the third AddNewPlay the index is 2.
				_currentPlayIndex = NumPlays - 1;
			}
		}

		public bool MoveOnePlayForward()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				bool didMove = false;

				// Stops at the last play and reports false instead of moving past it.
				if (_currentPlayIndex < NumPlays-1)
				{
					_currentPlayIndex++;
					didMove = true;
				}
				return didMove;
			}
			return false;
		}
		
		public bool MoveOnePlayBackward()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				bool didMove = false;

				// Stops at index 0, so backing up from the first play returns false.
				if (_currentPlayIndex > 0)
				{
					_currentPlayIndex--;
					didMove = true;
				}
				return didMove;
			}
			return false;
		}
		
		public void MoveToFirst()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				_currentPlayIndex = 0;
			}
		}
		
		public void MoveToLast()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				_currentPlayIndex = NumPlays - 1;
			}
		}
		
		public void ScrollUp()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Forwards to the current play, so at least one AddNewPlay must come first or the
				// index is still -1.
				_plays[_currentPlayIndex].ScrollUp();
			}
		}
		
		public void ScrollDown()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				_plays[_currentPlayIndex].ScrollDown();
			}
		}
		
		public void AddPlayerRecord(PlayReplay.PlayerRecord playerToAdd)
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				_plays[_currentPlayIndex].AddPlayerRecord(playerToAdd);
			}
		}

		public void RestoreLastPlay()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Selects the newest play, Count - 1, the same index MoveToLast sets.
				_currentPlayIndex = _plays.Count - 1;
			}
		}
		
		// Render for half-inning replay
		public void Render(float xMin, float yMin, float displayHeight)
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Only the current play is drawn; the other plays keep their records and scroll
				// positions for when navigation returns to them.
				_plays[_currentPlayIndex].Render(xMin, yMin, displayHeight);
			}
		}
		
	  
		private List<PlayReplay> _plays;
		private int _currentPlayIndex; 	// a play is the play replay from when batter 
										// comes into box to the next batter into box.
									  	// Play replay is a scrollbar which contains
										// multiple player records.
		private int _offensiveDevice;
		private int _defensiveDevice;
	};
	
	public class PlayReplay
	{
		/// <summary>
		/// One logged action: position and actionType index _kPositions and _kActions by enum
		/// value, result indexes the table that ConstructDisplayString picks for the action type,
		/// and extraInfo holds extra values under the Key constants below.
		/// </summary>
		public class PlayerRecord
		{
			public float time;
			public ReplayManager.PositionType position;
			public ReplayManager.PlayerActionType actionType;
			public int result;
			public string FirstName;
			public string LastName;
			public Dictionary<string, System.Object> extraInfo;
		}
		
		/// <summary>
		/// Horizontal indent of record lines, which leaves room for the time column drawn at xMin.
		/// </summary>
		private static readonly float _kRecordOffset = 80.0f;
		/// <summary>
		/// Height reserved for the top row when no up arrow is shown, and kept free at the bottom
		/// for the down arrow.
		/// </summary>
		private static readonly float _kRecordHeight = 21.0f;
		
		/// <summary>
		/// Indexed by the int value of ReplayManager.PositionType, so the entry order must follow
		/// that enum.
		/// </summary>
		private static readonly string[] _kPositions = {
			"P",
			"C",
			"1B",
			"2B",
			"3B",
			"SS",
			"LF",
			"CF",
			"RF",
			"Runner on 1st",
			"Runner on 2nd",
			"Runner on 3rd",
			"Batter"
		};

		/// <summary>
		/// Indexed by the int value of ReplayManager.PlayerActionType, so the entry order must
		/// follow that enum.
		/// </summary>
		private static readonly string[] _kActions = {
			"idle",
			"pitches",
			"prepares to catch",
			"throws the ball",
			"runs to position",
			"tags incoming runner",
			"cuts off",
			"runs a task",
			"executes a srcipted event",
			"batting",
			"swings",
			"bunts",
			"avoids pitch",
			"hit by pitch",
			"leads off",
			"runs",
			"tags up",
			"slides",
			"waits for catch",
			"tries to steal",
			"is up to bat",
			"Play result:",
			"at bat result",
			"out",
			"gets a",
			"makes an error",
			"misses the catch",
			"makes a",
			"covers",
			"scores",
			"gets an RBI",
			"gets an"
		};

		/// <summary>
		/// Result tables: each is indexed by PlayerRecord.result for the action types that
		/// ConstructDisplayString routes to it.
		/// </summary>
		private static readonly string[] _kPlayResults = {
			"Strike",
			"Foul Ball",
			"Ball",
			"Ball in Play",
			"Hit By Pitch"
		};

		private static readonly string[] _kAtBatResults = {
			"Ball in Play",
			"Struck Out",
			"Walked",
			"Hit By Pitch"
		};
		
		private static readonly string[] _kOutTypes = {
			"Forced out",
			"Tagged out",
			"Fly out",
			"Struck out",
			"Infield fly out"
		};
		
		private static readonly string[] _kEarnedRuns = {
			"unearned run against",
			"earned run against"
		};

		private static readonly string[] _kCatchTypes = {
			"standing catch",
			"running catch",
			"diving catch",
			"jumping catch",
			"reaching catch",
			"chasing catch"
		};
		
		private static readonly string[] _kBaseTypes = {
			"1st",
			"2nd",
			"3rd",
			"home"
		};
		
		private static readonly string[] _kOffenseEventTypes = {		
			"None",
			"Walk",
			"Single",
			"Double",
			"Triple",
			"Home Run",
			"Ground rule double",
			"Hit by pitch",
			"Grand Slam!"
		};
		
		private static readonly string[] _kThrowLocation = {
			"1st",
			"2nd",
			"3rd",
			"home",
			"the cutoff",
			"the pitchout"
		};
		
		/// <summary>
		/// Dictionary keys for PlayerRecord.extraInfo, used by ConstructDisplayString and by the
		/// cutoff check in AddPlayerRecord.
		/// </summary>
		public static readonly string AnimationNameKey		= "AnimationName";
		public static readonly string BallVelocityKey 		= "BallVelocity";
		public static readonly string BallOffsetVelKey 		= "BallOffsetVel";
		public static readonly string BallStartPosKey		= "BallStartPos";
		public static readonly string ThrowLocationKey		= "ThrowLocation";
		public static readonly string ThrowVelocityKey		= "ThrowVelocity";
		public static readonly string RunDownCoverKey		= "RunDownCover";
		public static readonly string CoverLocationKey		= "CoverLocation";
		public static readonly string CoverDistanceKey		= "CoverDistance";
		public static readonly string CutoffBaseKey			= "CutoffBase";
		public static readonly string CutoffBaseDistanceKey	= "CutoffBaseDistance";
		public static readonly string RunDestinationKey		= "Destination";
		
		

		public PlayReplay()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// With _isDisplayingEnd true, ScrollDown does nothing until a Render finds more
				// lines than fit.
				_playerRecords = new List<PlayerRecord>();
				_index = 0;
				_isDisplayingEnd = true;
			}
			else
			{
				// Without the flag the record list stays null, and the other methods are gated by
				// the same flag.
				Debug.LogWarning("Debug Flag is not set in config file. Please set it to use this class.");
			}
		}
		
		public void AddPlayerRecord( PlayerRecord playerToAdd)
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				if (playerToAdd.actionType == ReplayManager.PlayerActionType.ExecuteCutoff)
				{
					// Only the most recent cutoff record is compared; e.g. a previous cutoff to
					// base 2 at distance 10.5 causes a new one with the same base and distance to
					// be dropped, while one at distance 10.6 is kept.
					PlayerRecord sameBaseCutOffPlayer = _playerRecords.FindLast(x=>x.actionType.Equals(ReplayManager.PlayerActionType.ExecuteCutoff));
					if (sameBaseCutOffPlayer != null)
					{
						// The unboxing casts need an int under CutoffBaseKey and a float under
						// CutoffBaseDistanceKey, or they throw InvalidCastException; the float
						// comparison is exact.
						if ((int)sameBaseCutOffPlayer.extraInfo[CutoffBaseKey] == (int)playerToAdd.extraInfo[CutoffBaseKey]
						 && (float)sameBaseCutOffPlayer.extraInfo[CutoffBaseDistanceKey] == (float)playerToAdd.extraInfo[CutoffBaseDistanceKey])
						{
							// Don't display more than one log because this guy is executing cutoff for same base.
							return;
						}
					}
				}
				
				// Each accepted record is also passed to Log.RM, wrapped in a size-13 rich text
				// tag, before it is stored.
				Log.RM("<size=13>" + "PlayReplay::AddPlayerRecord - time = " + playerToAdd.time + ", position = " + playerToAdd.position + ", player name = " + playerToAdd.FirstName + ". " + playerToAdd.LastName + ", actionType = " + playerToAdd.actionType 
				 + ", result = " + playerToAdd.result + "</size>");
				 
				_playerRecords.Add(playerToAdd);
			}
		}

		public void ScrollUp()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Stops at the first record.
				if (_index > 0)
				{
					_index--;
				}
			}
		}

		public void ScrollDown()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Render sets _isDisplayingEnd, so scrolling down works only after a frame in
				// which the records did not all fit.
				if(!_isDisplayingEnd)
				{
					_index++;
				}
			}
		}
		
		private string ConstructDisplayStringWithRating(PlayerRecord curRecord, string ratingString)
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Produces "position First. Last action suffix", where the caller supplies the
				// suffix from a result table or as a literal.
				return string.Format("{0} {1}. {2} {3} {4}", _kPositions[(int)curRecord.position], 
					curRecord.FirstName, 
					curRecord.LastName, 
					_kActions[(int)curRecord.actionType],
					ratingString);
			}
			return string.Empty;
		}
		
		private ArrayList ConstructDisplayString(PlayerRecord curRecord)
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Each entry is one displayed line; Render stacks them vertically under the same
				// time header.
				ArrayList returnString = new ArrayList();
				switch (curRecord.actionType)
				{
				case ReplayManager.PlayerActionType.HitResult:
					// for HotZone debug use
					if (curRecord.extraInfo != null)
					{
						object curObject = null;
						// With extraInfo present, only the velocity and position keys that exist
						// are shown, each Vector3 with four decimals; without it, one line pairs
						// the action text with the play result.
						if (curRecord.extraInfo.TryGetValue(BallVelocityKey, out curObject))
						{
							returnString.Add(string.Format("{0} {1}. {2} made hit with velocity:", 
								_kPositions[(int)curRecord.position], 
								curRecord.FirstName, 
								curRecord.LastName));
							
							Vector3 curHitVel = (Vector3)curObject;
							returnString.Add(string.Format("{0}", curHitVel.ToString("F4")));
						}

						if (curRecord.extraInfo.TryGetValue(BallOffsetVelKey, out curObject))
						{
							Vector3 curOffsetVel = (Vector3)curObject;
							returnString.Add(string.Format("Offset Vel: {0}", curOffsetVel.ToString("F4")));
						}
						
						if (curRecord.extraInfo.TryGetValue(BallStartPosKey, out curObject))
						{
							Vector3 curResultPos = (Vector3)curObject;
							returnString.Add(string.Format("Hit Start Pos: {0}", curResultPos.ToString("F4")));
						}
					}
					else
					{
						returnString.Add(string.Format("{0} {1}", _kActions[(int)curRecord.actionType], _kPlayResults[curRecord.result]));
					}
					break;
				case ReplayManager.PlayerActionType.AtBatResult:
					// Shows only the at-bat result, without a player name.
					returnString.Add(string.Format("{0}", _kAtBatResults[curRecord.result]));
					break;
				case ReplayManager.PlayerActionType.Out:
					returnString.Add(string.Format("{0} {1}. {2} {3}: {4}", _kPositions[(int)curRecord.position], 
						curRecord.FirstName, 
						curRecord.LastName, 
						_kActions[(int)curRecord.actionType],
						_kOutTypes[curRecord.result]));
					break;
				case ReplayManager.PlayerActionType.OffensiveEvent:
					returnString.Add(ConstructDisplayStringWithRating(curRecord, _kOffenseEventTypes[curRecord.result]));
					break;
				case ReplayManager.PlayerActionType.EarnedRun:
					returnString.Add(ConstructDisplayStringWithRating(curRecord, _kEarnedRuns[curRecord.result]));
					break;
				case ReplayManager.PlayerActionType.Steal:
					returnString.Add(ConstructDisplayStringWithRating(curRecord, _kBaseTypes[curRecord.result]));
					break;
				case ReplayManager.PlayerActionType.GoToCoveredLocation:
					returnString.Add(ConstructDisplayStringWithRating(curRecord, _kThrowLocation[curRecord.result]));
					break;
				case ReplayManager.PlayerActionType.CaughtBall:
					// A negative result carries no catch type, so the plain word catch is used.
					if (curRecord.result >= 0)
					{
						returnString.Add(ConstructDisplayStringWithRating(curRecord, _kCatchTypes[curRecord.result]));
					}
					else
					{
						returnString.Add(ConstructDisplayStringWithRating(curRecord, "catch"));
					}
					break;
				case ReplayManager.PlayerActionType.Selected:
					returnString.Add(string.Format("Selected {0} {1} at position: {2}", 
						curRecord.FirstName, 
						curRecord.LastName, 
						_kPositions[(int)curRecord.position]));
					break;
				case ReplayManager.PlayerActionType.PlayingAnimation:
					// This case and the ones after it read extraInfo with the indexer, so the
					// record must carry the named key or KeyNotFoundException is thrown.
					returnString.Add(string.Format("{0} {1}. {2} playing animation:", 
						_kPositions[(int)curRecord.position], 
						curRecord.FirstName, 
						curRecord.LastName
					));
					// Add extra info about animation name
					returnString.Add(string.Format("{0}", curRecord.extraInfo[AnimationNameKey]));
					break;
				case ReplayManager.PlayerActionType.ThrowingInfo:
					// Unboxed before the lines are built; the velocity is shown raw and then as
					// its magnitude.
					Vector3 curThrowVelocity = (Vector3)curRecord.extraInfo[ThrowVelocityKey];
					returnString.Add(string.Format("{0} {1}. {2} throwing to location:", 
						_kPositions[(int)curRecord.position], 
						curRecord.FirstName, 
						curRecord.LastName
					));
					// Add extra info about throw location
					returnString.Add(string.Format("{0}", curRecord.extraInfo[ThrowLocationKey]));
					returnString.Add("with launch velocity:");
					returnString.Add(string.Format("{0}", curThrowVelocity));
					returnString.Add(string.Format("(magnitude: {0})", curThrowVelocity.magnitude));
					break;
				case ReplayManager.PlayerActionType.RunDownCover:
					returnString.Add(string.Format("{0} {1}. {2} executing RunDownCover of base: {3}", 
						_kPositions[(int)curRecord.position], 
						curRecord.FirstName, 
						curRecord.LastName, 
						curRecord.extraInfo[RunDownCoverKey]));
					break;
				case ReplayManager.PlayerActionType.Cover:
					returnString.Add(string.Format("{0} {1}. {2} is covering: {3}", 
						_kPositions[(int)curRecord.position],
						curRecord.FirstName, 
						curRecord.LastName, 
						curRecord.extraInfo[CoverLocationKey]));
					returnString.Add(string.Format("with distance: {0}", curRecord.extraInfo[CoverDistanceKey]));
					break;
				case ReplayManager.PlayerActionType.ExecuteCutoff:
					returnString.Add(string.Format("{0} {1}. {2} executing cutoff to base: {3}", 
						_kPositions[(int)curRecord.position], 
						curRecord.FirstName, 
						curRecord.LastName, 
						curRecord.extraInfo[CutoffBaseKey]));
					returnString.Add(string.Format("with distance: {0}", curRecord.extraInfo[CutoffBaseDistanceKey]));
					break;
				case ReplayManager.PlayerActionType.Run:
					returnString.Add(string.Format("{0} {1}. {2} runs to {3}", 
						_kPositions[(int)curRecord.position],
						curRecord.FirstName, 
						curRecord.LastName,
						curRecord.extraInfo[RunDestinationKey]));
					break;
				default:
					returnString.Add(string.Format("{0} {1}. {2} {3}", _kPositions[(int)curRecord.position],
						curRecord.FirstName, 
						curRecord.LastName, 
						_kActions[(int)curRecord.actionType]));
					break;
				}
				
				return returnString;
			}
			// Callers get null when the flag is off.
			return null;
		}
		
		private Color SelectDisplayColor(PlayerRecord curRecord)
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				switch (curRecord.actionType)
				{
				case ReplayManager.PlayerActionType.Error:
				case ReplayManager.PlayerActionType.RunnerScores:
				case ReplayManager.PlayerActionType.RunBattedIn:
				case ReplayManager.PlayerActionType.EarnedRun:
					// Blue marks errors and run-scoring events; black is returned only when the
					// flag is off.
					return Color.blue;
				default:
					return Color.white;
				}
			}
			return Color.black;
		}
		
		public void Render(float xMin, float yMin, float displayHeight)
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// GUI.Label and GUI.skin are valid only during an OnGUI pass, so Render must be
				// called from one.
				Rect displayRect = new Rect();
				GUIContent tempDisplayContent = new GUIContent();
				GUIStyle tempDisplayStyle = new GUIStyle();
				
				float startYMin = yMin;
				// Starting below every real time means the first record always gets a time header.
				float lastDisplayTime = float.MinValue;
				
				// Reset every frame; any overflow below sets it to false, which drives both the
				// down arrow and ScrollDown.
				_isDisplayingEnd = true;
				
				// The up arrow appears once the list is scrolled; otherwise the same row is left
				// blank at _kRecordHeight.
				if (_index > 0)
				{
					// Display the upper arrow to indicate that it can scroll up
					tempDisplayContent.text = "                  <<";
						
					Vector2 fontSize = GUI.skin.label.CalcSize(tempDisplayContent);
					displayRect.Set(xMin, yMin, fontSize.x, fontSize.y);
					tempDisplayStyle.normal.textColor = Color.white;
					GUI.Label(displayRect, tempDisplayContent, tempDisplayStyle);
					yMin += displayRect.height;
				}
				else
				{
					yMin += _kRecordHeight;
				}

				
				for (int i = _index; i < _playerRecords.Count; i++)
				{
					PlayerRecord curRecord = _playerRecords[i];
					// Records that share a time are grouped, because the header is drawn only when
					// the time increases. The header does not advance yMin, so it sits at xMin
					// beside the first line of its group while the lines start at xMin + 80.
					if (lastDisplayTime < curRecord.time)
					{
						// Display time
						tempDisplayContent.text = curRecord.time.ToString();
						Vector2 fontSize = GUI.skin.label.CalcSize(tempDisplayContent);
						displayRect.Set(xMin, yMin, fontSize.x, fontSize.y);
						tempDisplayStyle.normal.textColor = Color.white;
						// A header that would reach the bottom margin is not drawn and ends the
						// list.
						if (yMin + displayRect.height >= displayHeight - _kRecordHeight)
						{
							_isDisplayingEnd = false;
						}
						else
						{
							GUI.Label(displayRect, tempDisplayContent, tempDisplayStyle);
							lastDisplayTime = curRecord.time;
						}
					}
					
					if (_isDisplayingEnd)
					{
						// Display records
						ArrayList curArrayList = ConstructDisplayString(curRecord);
						
						for (int j = 0; j < curArrayList.Count; j++)
						{
							tempDisplayContent.text = (string)curArrayList[j];
							tempDisplayStyle.normal.textColor = SelectDisplayColor(curRecord);
							
							Vector2 fontSize = GUI.skin.label.CalcSize(tempDisplayContent);
							displayRect.Set(xMin+ _kRecordOffset, yMin, fontSize.x, fontSize.y);
							// yMin moves before the check, so a line whose bottom reaches
							// displayHeight - 21 is skipped; e.g. with displayHeight 400, a
							// 20-high line at yMin 365 would end at 385, past 379, and drawing
							// stops.
							yMin += displayRect.height;
					
							if (yMin >= displayHeight - _kRecordHeight)
							{
								_isDisplayingEnd = false;
								break;
							}
				
							GUI.Label(displayRect, tempDisplayContent, tempDisplayStyle);
						}
					}
					
					// After an overflow, the down arrow is drawn where the next line would have
					// gone and the loop ends.
					if (!_isDisplayingEnd)
					{
						// Display the lower arrow to indicate that it can scroll down
						tempDisplayContent.text = "                  >>";
							
						Vector2 fontSize = GUI.skin.label.CalcSize(tempDisplayContent);
						displayRect.Set(xMin, yMin, fontSize.x, fontSize.y);
						tempDisplayStyle.normal.textColor = Color.white;
						GUI.Label(displayRect, tempDisplayContent, tempDisplayStyle);
						
						break;
					}
				}
			}
		}
		
		
		private List<PlayerRecord> _playerRecords;
		private int _index;										// index of first display element 
		private bool _isDisplayingEnd;							// indicates if we have reach the end 
	};
}
