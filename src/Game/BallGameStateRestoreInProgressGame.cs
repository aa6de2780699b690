/*
 * Game state that, on entry, asks the ball game model to restore a game in progress and raises
 * RestoreInProgressGameCompleted when the model reports completion. Leaving the state detaches the
 * handler and clears the continuing-game flag.
 */
using UnityEngine;
using Game;

namespace Game
{
    public class BallGameStateRestoreInProgressGame : BallGameState
    { 
        public BallGameStateRestoreInProgressGame()
            {
            }
        
        public override eBallGameState Type { get {return eBallGameState.RestoreInProgressGame; } }

        public override bool In()
            {
                bool returnVal = base.In ();

                // In online games, network observers skip the restore, so they never raise the
                // completion event from here.
                if (!MultiplayerManager.IsOnlineGame || !BallGameModel.Instance.IsNetworkObserver)
                {
                    // Subscribing before StartCoroutine matters because the coroutine runs up to
                    // its first yield at once and could raise the event then.
                    BallGameModel.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;
                    BallGameModel.Instance.StartCoroutine(BallGameModel.Instance.RestoreInProgressGame());
                }

                return returnVal;
            }

        public void OnRestoreInProgressGame()
        {
            SendEvent (BallGameEventList.eEvents.RestoreInProgressGameCompleted);
        }            
        public override void Out()
        {
            if(BallGameModel.IsValid())
                {
                    BallGameModel.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
                    GlobalData.Instance.GameSetup.ResetIsContinuingGameInProgress();
                }
            }
        }
    }
