/*
 * A plain GFContext whose only component is an AnyKey built with the OnActive callback. When
 * OnActive runs during an active match state, it ends this context, pauses the simulation and asks
 * the game flow manager for a transition.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class IdleContext : GFContext
    {
        public IdleContext(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            AddContextComponent(new AnyKey(OnActive));
        }

        private void OnActive()
        {
            // Only the Play, Outro, Intro and BetweenHalfInning states react, and in any other
            // state the call does nothing.
            if (ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Play ||
                    ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Outro ||
                    ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.Intro ||
                    ManagerSingleton<BallGameModel>.Instance.State == eBallGameState.BetweenHalfInning
                )
            {
                // Get us out of the idle context
                ContextMgr.RequestContextEnd();

                ManagerSingleton<SimulationManager>.Instance.SetPause(true);

                var gameFlowContextMgr = ContextSystem.GetContextMgr<GameFlowContextMgr>();
                gameFlowContextMgr.RequestContextTransition(3u, 0u, null, true);
            }
        }
    }
}
