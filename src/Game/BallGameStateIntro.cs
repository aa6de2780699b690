/*
 * Enters the intro: records the state, announces the intro start, completes model initialization
 * unless in Demo mode, and at once raises IntroCompleted so the machine moves on to Reset or
 * RestoreInProgressGame.
 */
namespace Game
{
	public class BallGameStateIntro : BallGameState
	{
		public override eBallGameState Type { get { return eBallGameState.Intro; } }


		public override bool In()
		{
			bool returnValue = base.In();
      Model.DispatchIntroStarted();
      
      if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo)
      {
        Model.FinishedInitializing();
      }

			SendEvent(BallGameEventList.eEvents.IntroCompleted);
			return returnValue;
		}
	}
}
