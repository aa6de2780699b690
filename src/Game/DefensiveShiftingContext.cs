/*
 * Stores defensive shift positions for an editor: the context asset keeps the batter handedness,
 * runner flags and selected fielder, alongside separate PlaybookShift lists for left- and
 * right-handed batters. Each PlaybookShift maps fielder locations to target positions through
 * ShiftInfo records looked up by location.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class DefensiveShiftingContext : ScriptableObject 
	{
		/// <summary>
		/// These selection fields lack SerializeField and are not saved with the asset; only the
		/// two shift lists are.
		/// </summary>
		private bool _isBatterLeftHanded;
		private bool _isRunnerAtFirst;
		private bool _isRunnerAtSecond;
		private bool _isRunnerAtThird;
		private PlayLocation _selectedFielder = PlayLocation.Catcher;
		
		[SerializeField]
		private List<PlaybookShift> _leftBatterDefensiveShifts;
		[SerializeField]
		private List<PlaybookShift> _rightBatterDefensiveShifts;
				
		#region properties
		public bool IsBatterLeftHanded 
		{
			get { return _isBatterLeftHanded; }
			set { _isBatterLeftHanded = value; }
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
		
		public PlayLocation SelectedFielder 
		{
			get { return _selectedFielder; }
			set { _selectedFielder = value; }
		}
		
		public List<PlaybookShift> LeftBatterDefensiveShifts 
		{
			get { return _leftBatterDefensiveShifts; }
			set { _leftBatterDefensiveShifts = value; }
		}
		
		public List<PlaybookShift> RightBatterDefensiveShifts 
		{
			get { return _rightBatterDefensiveShifts; }
			set { _rightBatterDefensiveShifts = value; }
		}
		#endregion
	}
	
	[Serializable]
	public class ShiftInfo : IEquatable<ShiftInfo>
	{
		[SerializeField]
		private PlayLocation _playLocation;
		[SerializeField]
		private Vector3 _destination;
		
		#region properties
		public PlayLocation PlayLocation 
		{
			get { return _playLocation; }
			set { _playLocation = value; }
		}
		
		public Vector3 Destination 
		{
			get { return _destination; }
			set { _destination = value; }	
		}
		#endregion
		
		#region IEquatable implementation
		/// <summary>
		/// Only the location is compared, so entries with different destinations count as equal.
		/// </summary>
		public bool Equals (ShiftInfo other)
		{
			if(_playLocation == other._playLocation) {
				return true;
			}
			return false;
		}
		#endregion
	}
	
	[Serializable]
	public class PlaybookShift
	{
		[SerializeField]
		private List<ShiftInfo> _fielderShiftLocation;
		
		public PlaybookShift ()
		{
			_fielderShiftLocation = new List<ShiftInfo>();
		}
		
		/// <summary>
		/// Appends without checking for an existing entry, so a later entry for the same location
		/// is hidden behind the first in Get and Set.
		/// </summary>
		public void Add(PlayLocation location, Vector3 destination) 
		{
			_fielderShiftLocation.Add(new ShiftInfo { PlayLocation = location, Destination = destination });
		}
		
		public Vector3 Get(PlayLocation selectedFielder)
		{
			ShiftInfo _si = _fielderShiftLocation.Find(x => x.PlayLocation == selectedFielder);
			if(_si != null) {
				return _si.Destination;
			}
			// Negative infinity on every axis marks a fielder with no entry; callers must test for
			// it rather than use it as a position.
			return new Vector3(Mathf.NegativeInfinity, Mathf.NegativeInfinity, Mathf.NegativeInfinity);
		}
		
		/// <summary>
		/// Does nothing when the fielder has no entry; it never adds one.
		/// </summary>
		public void Set(PlayLocation selectedFielder, Vector3 newDestination)
		{
			ShiftInfo _si = _fielderShiftLocation.Find(x => x.PlayLocation == selectedFielder);
			if(_si != null) {
				_si.Destination = newDestination;
			}
		}
	}
}
