/*
 * Describes one catch animation option for a trajectory: its animation state, height, side, run
 * speed, start position, flags, and a set of timed CatchDetails samples. Callers construct it,
 * then pass samples through AddCatchDetails, which keeps every sample in the list and tracks the
 * earliest and latest by Time as MinDetail and MaxDetail. The time, risk and safest-catch
 * properties read through those two, so they need at least one sample added or overridden first.
 * GetWorstCatchScore and IsBetterCatch rank ranges by penalties for intentional misses and diving.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	[System.Serializable]
	public class CatchTypeRange
	{
		/// <summary>
		/// Every sample passed to AddCatchDetails, in call order; overriding the min or max does
		/// not change this list.
		/// </summary>
		public List<CatchDetails> _catchDetails = new List<CatchDetails>();
		
		[SerializeField]
		private string _AnimationStateId = "Unknown";
		[SerializeField]
		private bool _intentionalMiss;
		[SerializeField]
		private eCatchHeight _height = eCatchHeight.None;
		[SerializeField]
		private Vector2 _startPosition;
		[SerializeField]
		private float _movementRadius;
		[SerializeField]
		private eCatchType _catchType = eCatchType.None;
		[SerializeField]
		private int _trajectoryIndex = -1;
		[SerializeField]
		private float _animationTime = -1;
		[SerializeField]
		private eCatchRunSpeed _speed = eCatchRunSpeed.None;
		[SerializeField]
		private eCatchSide _side = eCatchSide.None;
		[SerializeField]
		private CatchDetails _minDetail;
		[SerializeField]
		private CatchDetails _maxDetail;
		[SerializeField]
		private bool _bareHanded;
		[SerializeField]
		private bool _isLeadingThrow;
		[SerializeField]
		private bool _isCatchForThrow;
		[SerializeField]
		private bool _isWallCatch;
		[SerializeField]
		private int _wallCatchSide;
		[SerializeField]
		private int _wallDistance;
		[SerializeField]
		private float _animationRadius;
		[SerializeField]
		private bool _isStationnary;
		
		/// <summary>
		/// Shorter form that passes false for both the leading-throw and catch-for-throw flags.
		/// </summary>
		public CatchTypeRange(string animStateId, eCatchType catchType, int trajectoryIndex, float animationTime, float animationRadius, eCatchSide side, Vector2 startPosition, eCatchRunSpeed speed, bool intentionalMiss, bool bareHanded, bool stationnary, eCatchHeight height)
		{
			InitValues(animStateId, catchType, trajectoryIndex, animationTime, animationRadius, side, startPosition, speed, false, false, intentionalMiss, bareHanded, stationnary, height);
		}
		
		public CatchTypeRange(string animStateId, eCatchType catchType, int trajectoryIndex, float animationTime, float animationRadius, eCatchSide side, Vector2 startPosition, eCatchRunSpeed speed, bool isLeadingThrow, bool isCatchForThrow, bool intentionalMiss, bool bareHanded, bool stationnary, eCatchHeight height)
		{
			InitValues(animStateId, catchType, trajectoryIndex, animationTime, animationRadius, side, startPosition, speed, isLeadingThrow, isCatchForThrow, intentionalMiss, bareHanded, stationnary, height);
		}
		
		public string AnimationStateId
		{
			get { return _AnimationStateId; }
			private set { _AnimationStateId = value; }
		}
		public eCatchHeight CatchHeight
		{
			get { return _height; }
			private set { _height = value; }
		}
		public bool IntentionalMiss
		{
			get { return _intentionalMiss; }
			private set { _intentionalMiss = value; }
		}
		
		public eCatchType CatchType
		{
			get { return _catchType; }
			private set { _catchType = value; }
		}
		
		public int TrajectoryIndex
		{
			get { return _trajectoryIndex; }
			private set { _trajectoryIndex = value; }
		}
		
		public float AnimationTime
		{
			get { return _animationTime; }
			set { _animationTime = value; }
		}
		
		public eCatchRunSpeed Speed
		{
			get { return _speed; }
			private set { _speed = value; }
		}
		
		/// <summary>
		/// Any speed other than Stand, including None and Walk, counts as moving here, unlike the
		/// Moving extension, which treats only Jog and Run as moving.
		/// </summary>
		public bool MovingCatch
		{
			get { return _speed != eCatchRunSpeed.Stand; }
		}
		
		public Vector2 StartPosition
		{
			get { return _startPosition; }
			private set { _startPosition = value; }
		}
		
		public float MovementRadius
		{
			get { return _movementRadius; }
			set { _movementRadius = value; }
		}
		
		public eCatchSide Side
		{
			get { return _side; }
			set { _side = value; }
		}
		
		public CatchDetails MinDetail
		{
			get { return _minDetail; }
			private set { _minDetail = value; }
		}
		
		public CatchDetails MaxDetail
		{
			get { return _maxDetail; }
			private set { _maxDetail = value; }
		}
		
		public bool BareHanded
		{
			get { return _bareHanded; }
			private set { _bareHanded = value; }
		}
		
		public bool IsLeadingThrow
		{
			get { return _isLeadingThrow; }
			private set { _isLeadingThrow = value; }
		}
		

		public bool IsCatchForThrow
		{
			get { return _isCatchForThrow; }
			private set { _isCatchForThrow = value; }
		}
		
		public bool IsWallCatch
		{
			get { return _isWallCatch; }
			set { _isWallCatch = value; }
		}
		
		public int WallCatchSide
		{
			get { return _wallCatchSide; }
			set { _wallCatchSide = value; }
		}
		
		public int WallDistance
		{
			get { return _wallDistance; }
			set { _wallDistance = value; }
		}
		
		public float AnimationRadius
		{
			get { return _animationRadius; }
			set { _animationRadius = value; }
		}
		
		/// <summary>
		/// Taken from the earliest sample's SwitchHandTime, not its Time.
		/// </summary>
		public float BestCatchTime
		{
			get { return MinDetail.SwitchHandTime; }
		}
		
		public float MinTime
		{
			get { return MinDetail.Time; }
		}
		
		public float MaxTime
		{
			get { return MaxDetail.Time; }
		}
		
		public float MinDetailRisk
		{
			get { return MinDetail.Risk; }
		}
		
		public float MaxDetailRisk
		{
			get { return MaxDetail.Risk; }
		}

		public float SafestRisk
		{
			get { return SafestCatch.Risk; }
		}
	
		/// <summary>
		/// Returns whichever of the two end samples has the larger Risk value; on a tie MaxDetail
		/// is returned.
		/// </summary>
		public CatchDetails SafestCatch
		{
			get { return MinDetail.Risk > MaxDetail.Risk ? MinDetail : MaxDetail; }
		}
		
		public bool Stationnary
		{
			get { return _isStationnary; }
			private set { _isStationnary = value; }
		}
		
		public override string ToString()
		{
			// Reads MinDetail and MaxDetail, so it also needs a sample first; the first pair is
			// their Times, the bracketed pair their AnimTriggerTime values.
			return string.Format("Catch Traj={0}, Type=<b>{1}</b>, Position={2}, Side={3}, Speed={4}, From {5} to {6} (Anim Trigger From {7} to {8}) Height {9}", TrajectoryIndex, CatchType, StartPosition, Side, Speed, MinTime, MaxTime, MinDetail.AnimTriggerTime, MaxDetail.AnimTriggerTime, CatchHeight);
		}

		// Intentional misses and diving catch -> worst
		public int GetWorstCatchScore()
		{
			// Example: an intentional miss that is also a diving catch scores 110, a plain diving
			// catch 10, anything else 0.
			int score = 0;
			if (IntentionalMiss)
				score += 100;

			if (CatchType == eCatchType.Diving)
				score += 10;
			
			return score;
		}
		
		public bool IsBetterCatch(CatchTypeRange otherCatch)
		{
			// A strictly lower score wins, so of two ranges with equal scores neither is better
			// than the other.
			return GetWorstCatchScore() < otherCatch.GetWorstCatchScore();
		}
		
		private void InitValues(string animStateId, eCatchType catchType, int trajectoryIndex, float animationTime, float animationRadius, eCatchSide side, Vector2 startPosition, eCatchRunSpeed speed, bool isLeadingThrow, bool isCatchForThrow, bool intentionalMiss, bool bareHanded, bool stationnary, eCatchHeight height)
		{
			AnimationStateId = animStateId;
			Speed = speed;
			StartPosition = startPosition;
			IntentionalMiss = intentionalMiss;
			// Clears the end samples so a fresh range starts with no min or max; MovementRadius
			// and the wall fields are not set here and keep their serialized defaults.
			MinDetail = null;
			MaxDetail = null;
			IsLeadingThrow = isLeadingThrow;
			IsCatchForThrow = isCatchForThrow;
			CatchType = catchType;
			TrajectoryIndex = trajectoryIndex;
			AnimationTime = animationTime;
			AnimationRadius = animationRadius;
			Side = side;
			BareHanded = bareHanded;
			Stationnary = stationnary;
			CatchHeight = height;
		}
		
		public void AddCatchDetails(CatchDetails detail)
		{
			// The first sample becomes both min and max, and a tie on Time keeps the earlier
			// sample; for example, times 1.2, 0.8 and 1.5 give a min of 0.8 and a max of 1.5.
			if(MinDetail == null || detail.Time < MinDetail.Time)
			{
				MinDetail = detail;
			}
			
			if(MaxDetail == null || detail.Time > MaxDetail.Time)
			{
				MaxDetail = detail;
			}
			
			_catchDetails.Add(detail);
		}
		
		public void OverrideMinDetail(CatchDetails detail)
		{
			// Writes the field directly without comparing against the list, so the min may no
			// longer be the earliest sample in _catchDetails.
			_minDetail = detail;
		}
		
		public void OverrideMaxDetail(CatchDetails detail)
		{
			_maxDetail = detail;
		}
	}
}
