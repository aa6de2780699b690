using System;
using GameFramework;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Covers a base: the fielder takes the base as his assigned base and stands the cover distance from
	/// it, on the side of the play (the fielder at PlayLocation), or toward home plate while there
	/// is no play location. The spot follows the play while the AI runs the fielder.
	/// </summary>
	public class Cover : FielderAction
	{
		private readonly eBaseType _coverLocation;
		private readonly float _coverDistance;

		public Cover(Fielder fielder, eBaseType coverLocation, float coverDistance, Action onFinishedCallback)
			: base(fielder, onFinishedCallback)
		{
			_coverLocation = coverLocation;
			_coverDistance = coverDistance;
			fielder.AssignedBase = coverLocation;
			PlayLocation = eDefensePosition.ke_None;
			SetMovementTarget(GetCoverPosition());
			Started = true;
		}

		public override eActionType ActionType
		{
			get { return eActionType.Cover; }
		}

		protected override void ExecuteAI_Impl(float deltaTime)
		{
			SetMovementTarget(GetCoverPosition());
		}

		private Vector2 GetCoverPosition()
		{
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			Vector2 basePosition = model.Bases[(int)_coverLocation].GetXZPosition();

			Vector2 toward = model.GetBasePosition(eBaseType.ke_HomePlate) - basePosition;
			if (PlayLocation != eDefensePosition.ke_None)
			{
				Fielder playFielder = model.FielderCollection.Get(PlayLocation);
				if (playFielder != null && playFielder != Fielder)
				{
					toward = playFielder.GetXZPosition() - basePosition;
				}
			}

			if (toward.sqrMagnitude < 0.0001f)
			{
				return basePosition;
			}
			return basePosition + toward.normalized * _coverDistance;
		}
	}
}
