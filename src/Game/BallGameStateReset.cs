/*
 * Resets the field between plays, raising ResetCompleted once the model's ResetPlay coroutine
 * reports back through OnPlayReset, or at once when the reset is skipped.
 */
namespace Game
{
	public class BallGameStateReset : BallGameState
	{
		public override eBallGameState Type { get { return eBallGameState.Reset; } }


		public override bool In()
		{
			bool returnValue = base.In();

			// Single-player always resets; in multiplayer only a non-observer that has a previous
			// state runs the reset, so observers and a first entry complete immediately.
			if (!IsMultiplayer || (!ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver && GetSM().GetLastState() != null))
			{
				ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
				ManagerSingleton<BallGameModel>.Instance.StartCoroutine(ManagerSingleton<BallGameModel>.Instance.ResetPlay());
			}
			else
			{
				SendEvent(BallGameEventList.eEvents.ResetCompleted);
			}

			return returnValue;
		}


        /// <summary>
        /// Both arguments are ignored; any reset completion ends this state.
        /// </summary>
        public void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			SendEvent(BallGameEventList.eEvents.ResetCompleted);
		}


		public override void Out()
		{
			if (ManagerSingleton<BallGameModel>.IsValid())
			{
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
			}
		}


		#region Properties

		private bool IsMultiplayer
		{
			get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; }
		}

		#endregion
	}
}
