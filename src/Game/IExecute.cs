/*
 * Frame execution hub: the pre-logic, logic and camera events each pass a deltaTime, and pause
 * changes raise a two-bool event.
 */
using System;
namespace Game
{
	public interface IExecute
	{
		event OnExecute OnPreLogic;

		event OnExecute OnLogic;

		event OnExecute OnCamera;

		event Action<bool, bool> OnPauseChanged;

		void SetPause(bool pause);

		void ResetTime();

		void ValidateRegistration(int maxRegistration);
	}
}
