using System.Collections;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// A walk the game sends a fielder on outside play (out to his position, back to the dugout):
	/// after the delay, in seconds, the fielder is given the target to move to.
	/// </summary>
	public class ScriptedEvent : FielderAction
	{
		private readonly Vector2 _target;
		private readonly float _delay;

		public ScriptedEvent(Fielder fielder, Vector2 target, float delay)
			: base(fielder)
		{
			_target = target;
			_delay = delay;
			if (delay > 0.0f)
			{
				fielder.StartCoroutine(MoveAfterDelay());
			}
			else
			{
				SetMovementTarget(target);
			}
		}

		public override eActionType ActionType
		{
			get { return eActionType.ScriptedEvent; }
		}

		private IEnumerator MoveAfterDelay()
		{
			yield return new WaitForSeconds(_delay);
			SetMovementTarget(_target);
		}
	}
}
