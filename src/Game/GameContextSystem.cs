using GFAsyncLib;
using GFContextLib;

namespace Game
{
	/// <summary>
	/// The game's context system: every context manager of the game, updated in the order below.
	/// The game flow, pause menu, options, popup, TRC and stand-alone legal screen flows form the
	/// focus stack, in that order: a context in one of them unfocuses the contexts of the flows
	/// under it. The loading screens cover other screens without taking their focus (the
	/// transitions they cover keep loading), and the idle, save, session and debug menu flows run
	/// beside everything.
	/// </summary>
	public class GameContextSystem : GFContextSystem
	{
		public GameContextSystem(GFAsyncTaskMgr aAsyncTaskMgr, Session aSession)
		{
			GameFlowContextMgr = new GameFlowContextMgr(aAsyncTaskMgr);

			AddContextMgr(GameFlowContextMgr, true);
			AddContextMgr(new LoadingFlowContextMgr(aAsyncTaskMgr), false);
			AddContextMgr(new PauseMenuFlowContextMgr(aAsyncTaskMgr), true);
			AddContextMgr(new OptionsFlowContextMgr(aAsyncTaskMgr), true);
			AddContextMgr(new PopupFlowContextMgr(aAsyncTaskMgr), true);
			AddContextMgr(new TrcFlowContextMgr(aAsyncTaskMgr), true);
			AddContextMgr(new LegalScreenContextMgr(aAsyncTaskMgr), true);
			AddContextMgr(new IdleContextMgr(aAsyncTaskMgr), false);
			AddContextMgr(new SaveGameContextMgr(aAsyncTaskMgr), false);
			AddContextMgr(new SessionContextMgr(aAsyncTaskMgr, aSession), false);
			AddContextMgr(new DebugMenuContextMgr(aAsyncTaskMgr), false);
		}

		public GameFlowContextMgr GameFlowContextMgr { get; private set; }
	}
}
