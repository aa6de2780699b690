/*
 * Debug-menu page titled "Ball" that keeps its inspected object pointed at the ball game model's
 * current baseball. When the config debug flag is set, the constructor hooks the model's
 * play-reset and restore-in-progress-game events and Dispose unhooks them. Each event re-reads the
 * model's Baseball into Object, so the page follows the ball from one play to the next.
 */
using GameFramework.debug.control;

namespace Game
{
    public class BaseballPage : ObjectPage
    {
        public BaseballPage()
            : base("Ball")
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;
            }
        }

        public override void Dispose()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // Removal is gated by the same flag check as the subscription, so the add and
                // remove stay paired.
                ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
                ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
            }
            base.Dispose();
        }

        private void OnPlayReset(bool dummy1, bool dummy2)
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                Object = ManagerSingleton<BallGameModel>.Instance.Baseball;    
            }
        }

        private void OnRestoreInProgressGame()
        {
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                OnPlayReset(false, false);
            }
        }
    }
}
