/*
 * A plain record of one catch, holding its type, side, height, run speed, timings, ball and
 * fielder positions and flags. Both filling constructors route the common fields through Init. The
 * wall-catch constructor then also sets the wall fields. IsError, IsLeadingThrow and Stationnary
 * are set by no constructor here, so they start false and must be written by the caller.
 */
using System;
using UnityEngine;

namespace Game
{

	/// <summary>
	/// The Data class containing all the relevent Data for a catch.
	/// </summary>

	public class CatchData{
		#region Public Variables

		public string Id;
		public eCatchType Type;
		public eCatchRunSpeed RunningSpeed;
		public eCatchHeight Height;
		public eCatchSide Side;

		public float CatchTime;
		public float AnimTime;
		public bool MissCatch;
		public bool IsError;
		public bool IsWallCatch;

		//wallcatch variables
		public int WallHeight;
		public int WallDistance;
		public int WallCatchSide;


		public bool IsBarehanded;
		public bool IsLeadingThrow;
		public bool Stationnary;

		public Vector3 BallPositionAtCatch;
		public Vector2 FielderCatchPosition;

		#endregion Public Variables

		#region Public functions

		/// <summary>
		/// Wall-catch constructor. IsWallCatch is set to true after Init on purpose, because Init
		/// resets it to false. Swapping the order would make every wall catch look like a normal
		/// one.
		/// </summary>
		public CatchData(string id, eCatchType catchType, eCatchSide side, eCatchHeight height, eCatchRunSpeed runningSpeed, float catchTime, float animTime, Vector3 ballPositionAtCatch, Vector2 fielderCatchPosition, bool missCatch, bool bareHanded, int wallHeight, int wallDistance, int wallCatchSide) {
			Init(id, catchType, side, height, runningSpeed, catchTime, animTime, missCatch, bareHanded, ballPositionAtCatch, fielderCatchPosition);
			IsWallCatch = true;
			WallHeight = wallHeight;
			WallDistance = wallDistance;
			WallCatchSide = wallCatchSide;
		}

		/// <summary>
		/// Non-wall constructor. WallHeight, WallDistance and WallCatchSide keep their default of
		/// zero, and IsWallCatch ends false whichever way Init runs.
		/// </summary>
		public CatchData(string id, eCatchType catchType, eCatchSide side, eCatchHeight height, eCatchRunSpeed runningSpeed, float catchTime, float animTime, Vector3 ballPositionAtCatch, Vector2 fielderCatchPosition, bool missCatch, bool bareHanded) {

			IsWallCatch = false;
			Init(id, catchType, side, height, runningSpeed, catchTime, animTime, missCatch, bareHanded, ballPositionAtCatch, fielderCatchPosition);
		}

		/// <summary>
		/// Leaves every field at its default: null Id, zero vectors and times, all flags false.
		/// </summary>
		public CatchData() {
		}

		/// <summary>
		/// The text leaves out Id, Height, IsBarehanded and the wall fields, so two different
		/// catches can print the same line.
		/// </summary>
		public override string ToString() {
			return string.Format(
				"CatchData : {0} BallPositionAtCatch: {1} FielderCatchPosition: {2} AnimTime: {3} CatchTime: {4} MissCatch: {5} IsError: {6} IsWallCatch: {7} RunningSpeed: {8} Side: {9}",
				Type, BallPositionAtCatch, FielderCatchPosition, AnimTime, CatchTime, MissCatch, IsError, IsWallCatch, RunningSpeed, Side);
		}

		#endregion Public functions

		#region Private Functions

		/// <summary>
		/// Shared by both filling constructors. It always clears IsWallCatch, so a caller that
		/// needs a wall catch must set that flag afterwards.
		/// </summary>
		private void Init(string id, eCatchType catchType, eCatchSide side, eCatchHeight height, eCatchRunSpeed runningSpeed, float catchTime, float animTime, bool missCatch, bool bareHanded, Vector3 ballPositionAtCatch, Vector2 fielderCatchPosition) {
			Id = id;
			Type = catchType;
			Side = side;
			RunningSpeed = runningSpeed;
			Height = height;
			CatchTime = catchTime;
			AnimTime = animTime;
			MissCatch = missCatch;
			IsWallCatch = false;
			IsBarehanded = bareHanded;
			BallPositionAtCatch = ballPositionAtCatch;
			FielderCatchPosition = fielderCatchPosition;
		}

		#endregion Private Functions
	}
}
