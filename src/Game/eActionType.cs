/*
 * Kinds of action reported through RunnerAction.ActionType overrides.
 */
using UnityEngine;

namespace Game
{
	public enum eActionType
{
		InCircle,
		NetLife,
		RunToBall,
		RunToFieldingPosition,
		RunToTarget,
		StandStill,
		StealBase,
		TagUp,
		UpToBat,
		VeerAroundBase,
}
}
