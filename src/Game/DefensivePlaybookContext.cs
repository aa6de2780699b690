/*
 * Defines the data model for a defensive playbook editor: a context asset holds the current editor
 * selection and a PlaybookCollection of plays, each play is keyed by ball location, runners on
 * base and field side, and each play holds a PlayBookFielder per position with an ordered
 * PlaybookActionCollection. Plays come from PlaybookCollection.CreatePlaysForLocation, which uses
 * the context's field-side mapping to decide whether a location needs one play or a left and right
 * pair. Building a play reads base positions from the BallGameModel singleton, so that model's
 * bases must exist before any play is constructed. Action ids are 1-based and track list position
 * plus one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class DefensivePlaybookContext : ScriptableObject
	{ 
		/// <summary>
		/// These selection fields have no SerializeField and are not saved with the asset; only the
		/// playbook collection is.
		/// </summary>
		private OutfieldDepth _playDepth;
		private bool _isRunnerAtFirst;
		private bool _isRunnerAtSecond;
		private bool _isRunnerAtThird;
		private bool _isLeftFieldSideSelected;
		private PlayLocation _selectedLocation = PlayLocation.Catcher;
		private PlayLocation _selectedFielder = PlayLocation.Catcher;

		[SerializeField]
		private PlaybookCollection _playbookCollection;
		
		#region public properties
		public PlayLocation SelectedLocation 
		{
			get { return _selectedLocation; }
			set { _selectedLocation = value; }
		}

		public OutfieldDepth PlayDepth 
		{
			get { return _playDepth; }
			set { _playDepth = value; }
		}
		
		public PlayLocation SelectedFielder
		{
			get { return _selectedFielder; }
			set { _selectedFielder = value; }
		}
		
		public bool IsRunnerAtFirst 
		{
			get { return _isRunnerAtFirst; }
			set { _isRunnerAtFirst = value; }
		}
		
		public bool IsRunnerAtSecond
		{
			get { return _isRunnerAtSecond; }
			set { _isRunnerAtSecond = value; }
		}
		
		public bool IsRunnerAtThird 
		{
			get { return _isRunnerAtThird; }
			set { _isRunnerAtThird = value;}
		}
		
		public bool IsLeftFieldSideSelected 
		{
			get { return _isLeftFieldSideSelected; }
			set { _isLeftFieldSideSelected = value; }
		}
		
		public PlaybookCollection PlaybookCollection 
		{
			get { return _playbookCollection; }
			set { _playbookCollection = value;}
		}
		#endregion
				
		#region Static methods
		/// <summary>
		/// Maps each of the nine fielding positions to the matching PlayLocation; any other value
		/// falls back to Catcher, so an unknown input looks the same as a real catcher.
		/// </summary>
		public static PlayLocation FromDefensePositon(eDefensePosition position)
		{
			PlayLocation playLocation;
			switch (position) {
				case eDefensePosition.ke_Catcher:
					playLocation = PlayLocation.Catcher;
					break;
				case eDefensePosition.ke_CenterField:
					playLocation = PlayLocation.CenterField;
					break;
				case eDefensePosition.ke_FirstBase:
					playLocation = PlayLocation.FirstBase;
					break;
				case eDefensePosition.ke_SecondBase:
					playLocation = PlayLocation.SecondBase;
					break;
				case eDefensePosition.ke_ThirdBase:
					playLocation = PlayLocation.ThirdBase;
					break;
				case eDefensePosition.ke_Pitcher:
					playLocation = PlayLocation.Pitcher;
					break;
				case eDefensePosition.ke_LeftField:
					playLocation = PlayLocation.LeftField;
					break;
				case eDefensePosition.ke_RightField:
					playLocation = PlayLocation.RightField;
					break;
				case eDefensePosition.ke_Shortstop:
					playLocation = PlayLocation.ShortStop;
					break;
				default:
					playLocation = PlayLocation.Catcher;
					break;
			}			

			return playLocation;
		}
		
		/// <summary>
		/// Left field and third base are Left, right field and first base are Right, and the middle
		/// positions plus pitcher and catcher are Both, which makes CreatePlaysForLocation keep
		/// separate left and right plays for them; unlisted values default to Left.
		/// </summary>
		public static FieldSide GetFieldSideForLocation(PlayLocation location)
		{
			FieldSide side = FieldSide.Left;
			switch (location) {
				case PlayLocation.LeftField:
				case PlayLocation.ThirdBase:
					side = FieldSide.Left;
					break;
				case PlayLocation.RightField:
				case PlayLocation.FirstBase:
					side = FieldSide.Right;
					break;
				case PlayLocation.CenterField:
				case PlayLocation.ShortStop:
				case PlayLocation.SecondBase:
				case PlayLocation.Pitcher:
				case PlayLocation.Catcher:
					side = FieldSide.Both;
					break;
				default:
				side = FieldSide.Left;
				break;
			}
			return side;
		}
		#endregion
	}
	
	[Serializable]
	public class PlaybookAction 
	{
		[SerializeField]
		private ActionTypes _actionType;
		[SerializeField]
		private int _actionId;
		[SerializeField]
		private Vector3 _moveTarget;
		[SerializeField]
		private eThrowLocation _baseToMove;
		[SerializeField]
		private eDefensePosition _throwLocation;
		[SerializeField]
		private eBaseType _coverLocation;
		[SerializeField]
		private float _coverDistance;
		[SerializeField]
		private float _cutoffDistance;
		[SerializeField]
		private eBaseType _cutoffBase;
		[SerializeField]
		private eDefensePosition _fielderToSupport;
		[SerializeField]
		private float _distanceFromSupport;
		[SerializeField]
		private bool _isUsingBaseToMove = true; //default to Base: the initial default should be the move to base in general terms
		#region public properties
		
		/// <summary>
		/// New actions start as MoveTo; callers pass Count + 1 so ids stay 1-based.
		/// </summary>
		public PlaybookAction (int id)
		{
			_actionType = ActionTypes.MoveTo;
			_actionId = id;
		}
		
		public ActionTypes ActionType 
		{
			get { return _actionType; }
			set { _actionType = value; }
		}
		
		public int ActionId 
		{
			get { return _actionId; }
			set { _actionId = value; }
		}
		
		public bool IsUsingBaseToMove 
		{
			get { return _isUsingBaseToMove; }
			set { _isUsingBaseToMove = value; }
		}
		
		public Vector3 MoveTarget 
		{
			get { return _moveTarget; }
			set { _moveTarget = value; }
		}
		
		public eThrowLocation BaseToMove 
		{
			get { return _baseToMove; }
			set { _baseToMove = value; }
		}
		
		public eDefensePosition ThrowLocation 
		{
			get { return _throwLocation; }
			set { _throwLocation = value; }
		}
		
		public eBaseType CoverLocation 
		{
			get { return _coverLocation; }
			set { _coverLocation = value; }
		}
		
		public float CoverDistance 
		{
			get { return _coverDistance; }
			set { _coverDistance = value; }
		}
		
		public float CutoffDistance 
		{
			get { return _cutoffDistance; }
			set { _cutoffDistance = value; }
		}
		
		public eBaseType CutoffBase 
		{
			get { return _cutoffBase; }
			set { _cutoffBase = value; }
		}
		
		public eDefensePosition FielderToSupport 
		{
			get { return _fielderToSupport; }
			set { _fielderToSupport = value; }
		}
		
		public float DistanceFromSupport 
		{
			get { return _distanceFromSupport; }
			set { _distanceFromSupport = value; }
		}
		#endregion
	}

	[Serializable]
	public class PlaybookActionCollection : System.Collections.IEnumerable, IDisposable
	{
		[SerializeField]
		private List<PlaybookAction> _actions;
		
		public PlaybookActionCollection ()
		{
			_actions = new List<PlaybookAction>();
		}
		
		#region IEnumerable implementation
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
		{
			return _actions.GetEnumerator();
		}
		#endregion
		
		#region public properties
		public List<PlaybookAction> Actions 
		{
			get { return _actions; }
			set { _actions = value; }
		}
		
		public void Add(PlaybookAction action)
		{
			_actions.Add(action);
		}
		
		/// <summary>
		/// Takes a 1-based action id, not a list index: removes the item at id - 1 and renumbers
		/// the rest so ids stay contiguous; an id outside 1..Count makes RemoveAt throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void Remove(int id)
		{
			//remove the target
			_actions.RemoveAt(id-1);
			//renumber the list
			for(int i = id-1; i < _actions.Count; i++)
			{
				// Example: ids 1,2,3,4 and Remove(2) leave [1,3,4]; the loop starts at index 1 and
				// rewrites them to 2 and 3.
				_actions[i].ActionId = id++;
			}
		}
		#endregion
		#region operators
		/// <summary>
		/// Zero-based list index, unlike the 1-based id taken by Remove.
		/// </summary>
		public PlaybookAction this[int index]
		{
			get { return _actions[index]; }
		}
		#endregion
		#region IDisposable implementation
		public void Dispose ()
		{
			_actions.Clear();
		}
		#endregion
		
		#region properties
		public int Count 
		{
			get 
			{
				// Reports 0 instead of throwing when the list was set to null through Actions.
				int number = 0;
				if(_actions != null) {
					number = _actions.Count;
				}
				return number; 
			}
		}
		#endregion
	}

	[Serializable]
	public class PlaybookCollection : System.Collections.IEnumerable, IDisposable
	{
		[SerializeField]
		private  List<PlaybookPlay> _plays;
		
		public PlaybookCollection()
		{
			_plays = new List<PlaybookPlay>();
			
		}
		#region IEnumerable implementation
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
		{
			return _plays.GetEnumerator();
		}
		#endregion
		
		#region properties
		public List<PlaybookPlay> Plays 
		{ 
			get { return _plays; }
			set { _plays = value; }
		}
		#endregion
		#region operators
		public  void Add(PlaybookPlay play)
		{
			// List.Contains uses PlaybookPlay's IEquatable Equals, so a different object with the
			// same location, runners and side is silently dropped.
			if(!_plays.Contains(play)) {
				_plays.Add(play);
			}
		}
		
		public PlaybookPlay Get(PlayLocation location, RunnersOnBase runnersOnBase, FieldSide fieldSide)
		{
			PlaybookPlay result = null;
			
			// First play matching all three keys, or null when none does.
			result = _plays.Find(x => x.PlayLocation == location && 
				                x.RunnersOnBase == runnersOnBase && 
				                x.FieldSide == fieldSide);
			
			return result;
		}
		#endregion
		
		#region IDisposable implementation
		public void Dispose ()
		{
			_plays.Clear();
		}
		#endregion
		
		public PlaybookPlay this[int index]
		{
			get { return _plays[index]; }
		}
		
		public int Count 
		{
			get 
			{
				int number = 0;
				if(_plays != null) {
					number = _plays.Count;
				}
				return number; 
			}
		}

		/// <summary>
		/// For a one-sided location every matching play is forced to that side and nothing is
		/// added. For a Both location the pass looks for the missing half of the Left/Right pair
		/// and adds it after the loop. Example: one existing play with side None is relabelled
		/// Left, no Right play exists, so side becomes Right and a Right play is appended.
		/// </summary>
		public void CreatePlaysForLocation(PlayLocation location, RunnersOnBase runners)
		{
			FieldSide side = DefensivePlaybookContext.GetFieldSideForLocation(location);
			bool newSideAdded = false;

			for(int x = 0; x < _plays.Count; x++) {
				var play = _plays[x];
				if(play.PlayLocation == location && play.RunnersOnBase == runners) {
					// A matching play already marked Left hits neither branch, so side stays Both
					// and the final step calls Add for Left (dropped as a duplicate) and for
					// Right.
					if(side == FieldSide.Both) {
						if(play.FieldSide == FieldSide.None ||
							play.FieldSide == 0) {
							play.FieldSide = FieldSide.Left;
							newSideAdded = _plays.Exists(p => p.PlayLocation == location &&
							                             p.RunnersOnBase == runners &&
							                             p.FieldSide == FieldSide.Right);
							side = FieldSide.Right;
						}
						else if(play.FieldSide == FieldSide.Right) {
							newSideAdded = _plays.Exists(p => p.PlayLocation == location &&
							                             p.RunnersOnBase == runners &&
							                             p.FieldSide == FieldSide.Left);
							side = FieldSide.Left;
						}
					}
					else {
						// Also reached by later matching plays once a Both pass has switched side
						// to Left or Right, relabelling them to that side.
						if(play.FieldSide != side) {
							play.FieldSide = side;
						}
						// Any match counts as present for a one-sided location, so nothing is
						// appended below.
						newSideAdded = true;
					}
				}
			}
			
			// With no matching play at all, a Both location gets a Left and a Right play and any
			// other gets one play on its side.
			if(!newSideAdded) {
				if(side == FieldSide.Both) {
					Add(new PlaybookPlay(location, runners, FieldSide.Left));
					Add(new PlaybookPlay(location, runners, FieldSide.Right));
				} else {
					Add(new PlaybookPlay(location, runners, side));
				}
			}
		}

	}

	[Serializable]
	public class PlayBookFielder
	{
		[SerializeField]
		private PlayLocation _fielderPosition;
		[SerializeField]
		private PlaybookActionCollection _fielderActions;

		public PlayBookFielder (PlayLocation fielderPosition)
		{
			_fielderPosition = fielderPosition;
			_fielderActions = new PlaybookActionCollection();
		}
		
		#region public properties
		public PlayLocation FielderPosition 
		{
			get { return _fielderPosition; }
			set { _fielderPosition = value; }
		}
		
		public PlaybookActionCollection FielderActions 
		{
			get { return _fielderActions; }
			set { _fielderActions = value; }
		}
		#endregion
		/// <summary>
		/// Gives the four base-covering fielders an initial move to their base: first, second and
		/// third use Bases[0] to [2] and the catcher uses Bases[3] for home plate; other positions
		/// get no action. BallGameModel's Bases must hold at least four entries.
		/// </summary>
		public void CreateDefaultActionForFielder()
		{
			PlaybookAction pa = null;
			switch (_fielderPosition) {
				case PlayLocation.FirstBase:
					// Count + 1 keeps the id 1-based and equal to list position plus one, which
					// Remove relies on.
					pa = new PlaybookAction(_fielderActions.Count + 1);
					pa.MoveTarget = ManagerSingleton<BallGameModel>.Instance.Bases[0].GetPosition();
					pa.BaseToMove = eThrowLocation.ke_FirstBase;
					break;
				case PlayLocation.SecondBase:
					pa = new PlaybookAction(_fielderActions.Count + 1);
					pa.MoveTarget = ManagerSingleton<BallGameModel>.Instance.Bases[1].GetPosition();
					pa.BaseToMove = eThrowLocation.ke_SecondBase;
					break;
				case PlayLocation.ThirdBase:
					pa = new PlaybookAction(_fielderActions.Count + 1);
					pa.MoveTarget = ManagerSingleton<BallGameModel>.Instance.Bases[2].GetPosition();
					pa.BaseToMove = eThrowLocation.ke_ThirdBase;
					break;
				case PlayLocation.Catcher:
					pa = new PlaybookAction(_fielderActions.Count + 1);
					pa.MoveTarget = ManagerSingleton<BallGameModel>.Instance.Bases[3].GetPosition();
					pa.BaseToMove = eThrowLocation.ke_HomePlate;
					break;
				default:
					break;
			}
			
			if(pa != null) {
				_fielderActions.Add(pa);
			}
		}
	}
	
	[Serializable]
	public class PlaybookPlay : IEquatable<PlaybookPlay>
	{
		[SerializeField]
		private PlayLocation _playLocation;
		[SerializeField]
		private RunnersOnBase _runnersOnBase;
		[SerializeField]
		private List<PlayBookFielder> _fielders;
		[SerializeField]
		private FieldSide _fieldSide = Game.FieldSide.None;
		
		#region constuctors	
		/// <summary>
		/// Creates one fielder for each PlayLocation value 0 through 8, each seeded with its
		/// default base action, so every new play reads BallGameModel base positions.
		/// </summary>
		public PlaybookPlay(PlayLocation location, RunnersOnBase runnersOnBase, FieldSide side)
		{
			_playLocation = location;
			_runnersOnBase = runnersOnBase;
			_fielders = new List<PlayBookFielder>();
			_fieldSide = side; 
			
			for(int x = 0; x < 9; x++) 
			{
				PlayLocation pl = (PlayLocation)x;
				PlayBookFielder fp = new PlayBookFielder(pl);
				fp.CreateDefaultActionForFielder();
				_fielders.Add(fp);
			}
		}
		#endregion
		
		#region properties
		public PlayLocation PlayLocation 
		{
			get { return _playLocation; }
			set { _playLocation = value; }
		}
		
		public RunnersOnBase RunnersOnBase 
		{
			get { return _runnersOnBase; }
			set { _runnersOnBase = value; }
		}
		
		public List<PlayBookFielder> Fielders 
		{
			get { return _fielders;	}
			set { _fielders = value; }
		}
		
		public FieldSide FieldSide 
		{
			get { return _fieldSide; }
			set { _fieldSide = value;}
		}
		#endregion
		#region IEquatable implementation
		/// <summary>
		/// Equality compares location, runners and side only, not fielders; other must be non-null
		/// since its properties are read directly.
		/// </summary>
		public bool Equals (PlaybookPlay other)
		{
			if(this.PlayLocation == other.PlayLocation && 
				this.RunnersOnBase == other.RunnersOnBase &&
				this.FieldSide == other.FieldSide) {
				return true;
			}
			return false;
		}
		#endregion
		
		/// <summary>
		/// First fielder at that position, or null if none.
		/// </summary>
		public PlayBookFielder GetFielder(PlayLocation fielderPosition)
		{
			PlayBookFielder result = null;
			
			result = _fielders.Find(x => x.FielderPosition == fielderPosition);
			
			return result;
		}
	}
}
