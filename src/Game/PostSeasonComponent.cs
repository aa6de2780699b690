/*
 * Drives the postseason bracket screen. On Enter it subscribes to the view's UI events and the
 * popup feedback component, then closes the stadium doors. When the view reports that the doors
 * have closed, it builds the debug menu, sets prompts and draws the matchup graph from the active
 * postseason. Back navigation returns to the season hub. The sim-one-game button opens a
 * confirmation popup, and a positive answer runs the user's postseason game simulation as a
 * coroutine. Leave undoes the subscriptions and the debug menu.
 */
using System;
using System.Collections;
using UnityEngine;

using GameFramework;

using Game.SaveGame;

namespace Game
{
    public class PostSeasonComponent : MultiplayerManagerCallbackListenerComponent
    {
        public PostSeasonComponent(GameFlowContextMgr.ContextUid previousContext)
            : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextLib.GFContextRunScope.eRunWhenEntered)
        {
            // The lambda handed to SimulationUtilities repeats the prompt and graph refresh done
            // in FinishEnter, without creating the debug menu.
            _simUtilities = new SimulationUtilities(() =>
            {
                UIScreenFactory.PostSeasonViewInstance.SetPrompts();
                InitGraph();
            });
        }

        private SimulationUtilities _simUtilities;

        private GlobalData GlobalData { get { return ManagerSingleton<GlobalData>.Instance; } }

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTaskUid)
        {
            Utils.HasEnteredMainMenuLoadingFlow = false;

            UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent += OnUICallback;
            ((PostSeasonContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            base.Enter(aActionTaskUid);

            // The rest of setup waits for the eStadiumDoorsClosedFinished UI event, which
            // OnUICallback routes to FinishEnter.
            ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.DoorsClose, false);

            return AsyncTaskMgr.DoneInstance;
        }

        private void FinishEnter()
        {
            _simUtilities.CreateDebugMenu();
            UIScreenFactory.PostSeasonViewInstance.SetPrompts();
            InitGraph();
        }

        protected override void Run(float deltaTime)
        {
            base.Run(deltaTime);
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTaskUid)
        {
            _simUtilities.DestroyDebugMenu();

            UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent -= OnUICallback;
            ((PostSeasonContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

            base.Leave(aActionTaskUid);

            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// A positive answer on either final-state popup goes to the season hub. The SimSingleGame
        /// answer re-subscribes the UI handler that was removed when the popup opened. The else
        /// branch removes the handler before adding it, so it is never attached twice.
        /// </summary>
        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
            if (transitionId == PopupTransitionMap.ePopupTransition.FullSeasonFinalState && popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
            {
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, device);
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.PostSeasonFinalState && popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
            {
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, device);
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.SimSingleGame)
            {
                UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent += OnUICallback;
                if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                    ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimCurrentPostSeasonGame());
            }
            else
            {
                UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent -= OnUICallback;
                UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent += OnUICallback;
            }
        }

        private IEnumerator SimCurrentPostSeasonGame()
        {
            // Shows the saving icon for the duration of the simulation. The menu is found by tag,
            // so it must exist in the scene.
            IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.RequestSavingIcon(true);

            Postseason postseason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;

            // Waits for the user's postseason game simulation to finish before notifying
            // SimulationUtilities and hiding the icon.
            yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(postseason.SimCurrentUserGame());

            _simUtilities.OnSimulationFinished();
            mv.RequestSavingIcon(false);
        }

        /// <summary>
        /// Initialization of the graph of matches
        /// </summary>
        private void InitGraph()
        {
            Postseason postseason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
            UIScreenFactory.PostSeasonViewInstance.DrawMatchUp(postseason);
        }

        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eStadiumDoorsClosedFinished:
                    FinishEnter();
                    break;
                case UIEventID.eNavBack:
                    // obj is expected to be the UIScreenView that raised the event; its primary
                    // device drives the transition.
                    GameFramework.Device device = ((UIScreenView)obj).PrimaryDevice;
                    UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent -= OnUICallback;

                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, device);
                    
                    break;
                case UIEventID.eSimSingleGame:
                    GameFramework.Device dev = ((UIScreenView)obj).PrimaryDevice;
                    // Unsubscribing stops further UI input while the popup is open;
                    // OnPopupFeedback re-subscribes when the answer arrives.
                    UIScreenFactory.PostSeasonViewInstance.OnUIScreenViewEvent -= OnUICallback;

                    PopupTransitionMap.ePopupTransition popupType = PopupTransitionMap.ePopupTransition.SimSingleGame;
                    // Requests the generic popup with the SimSingleGame id as its parameter, then
                    // hands the transition to the feedback component so OnPopupFeedback is called
                    // when the popup closes.
                    GFContextLib.GFContextMgr.ContextTransition transition =
                            ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
                                                                                                        (uint)popupType,
                                                                                                        dev);

                    ((PostSeasonContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupType);
                    break;
            }
        }

        protected override GameFramework.Device GetDevice()
        {
            return UIScreenFactory.PostSeasonViewInstance.PrimaryDevice;
        }
    }
}
