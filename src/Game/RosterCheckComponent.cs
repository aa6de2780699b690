/*
 * Runs the startup roster check. On Enter it listens for 3D scene animations and roster update
 * results. If a startup check is pending and parental controls allow rosters, it runs a
 * RosterUpdateTask in a coroutine with the loading icon shown; otherwise it plays the pull-back
 * camera at once. Each update result marks the multiplayer manager's roster checks done and may
 * show a popup, and every result except RosterUpdated then plays the pull-back camera. When the
 * CameraBack animation finishes, the next context is requested. Leave removes both subscriptions.
 */
using UnityEngine;
using System.Collections;

using GameFramework;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class RosterCheckComponent : MultiplayerManagerCallbackListenerComponent
        , IRosterUpdateListener
    {
        public RosterCheckComponent()
            : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextLib.GFContextRunScope.eRunWhenActive)
        {
        }

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            GameFramework.debug.Log.Network("RosterCheckComponent.Enter");
            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished += On3dSceneAnimationFinished;
            RosterUpdateTask.SubscribeScreenSpecificRosterUpdateHandler(HandleRosterUpdateTaskOnResult);

            bool popCamera = false;
            // The flag is one-shot: it is cleared before the update starts, so a later Enter skips
            // the check unless something sets the flag again.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.DoStartupDownloadRosterCheck)
            {
                ManagerSingleton<GlobalData>.Instance.GameSetup.DoStartupDownloadRosterCheck = false;
                ManagerSingleton<GlobalData>.Instance.GameSetup.RosterDownloadCompletePoupupString = UILocalization.kRosterUpdateResultChooseActive;

                // When parental control restricts the roster category, no download runs and the
                // camera pulls back directly.
                if (!Core.IsRestrictedByParentalControl((int)AdvisoryData.FilterCategory.Roster))
                {
                    ManagerSingleton<GlobalData>.Instance.StartCoroutine(RunRosterUpdateTask(null));
                }
                else
                {
                    popCamera = true;
                }
            }
            else
            {
                popCamera = true;
            }

            if (popCamera)
            {
                ManagerSingleton<FrontEndSceneManager>.Instance.PlayPullBackCamera();
            }

            base.Enter(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Held as fields by RunRosterUpdateTask between showing and hiding the saving icon.
        /// </summary>
        private IndependantMenuView mv;
        private Game.LoadingIcon loadingIcon;

        private IEnumerator RunRosterUpdateTask(System.Action onFinishCallback)
        {
            GameFramework.debug.Log.Network("RosterCheckComponent.RunRosterUpdateTask");
            mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.RequestSavingIcon(true);
            loadingIcon = mv.SavingIcon.GetComponentInChildren<Game.LoadingIcon>();
            loadingIcon.ShowLoadingLabel = true;

            // Passes this component as the task's first argument; it implements
            // IRosterUpdateListener, which provides OnRosterDownloadStart.
            RosterUpdateTask t = new RosterUpdateTask(this, true, true);

            GameFramework.Task.Status status = GameFramework.Task.Status.Running;
            // Steps the task once per frame with Unity's frame delta until it reports something
            // other than Running, then hides the loading label and icon. The final status is not
            // inspected here.
            while (status == GameFramework.Task.Status.Running)
            {
                status = t.Execute(Time.deltaTime);

                yield return null;
            }
            loadingIcon.ShowLoadingLabel = false;
            mv.RequestSavingIcon(false);

            if (onFinishCallback != null)
            {
                onFinishCallback();
            }
        }

        public override void AskPermissionRosterUpdate(eRosterUpdateReason reason, System.Action<bool> userResponseCallback)
        {
            base.AskPermissionRosterUpdate(reason, userResponseCallback);
        }

        protected override GameFramework.Device GetDevice()
        {
            return UIScreenFactory.RosterCheckViewInstance.PrimaryDevice;
        }

        public void OnRosterDownloadStart(Game.DownloadFileTask downloadTask)
        {
            DisplayPopup(PopupTransitionMap.ePopupTransition.RosterDownloading);
        }

        private void HandleRosterUpdateTaskOnResult(eRosterUpdateResult result, eRosterUpdateError error, bool isRosterValid, int deviceId, int rosterVersion, bool forceRosterSelection)
        {
            // Every result marks the multiplayer manager's roster checks done before the
            // per-result handling.
            ManagerSingleton<MultiplayerManager>.Instance.doneWithRosterChecks = true;

            switch (result)
            {
                // An update shows the RosterUpdated popup with forced roster selection and does
                // not pull the camera back here. Every other case ends in the None case, which
                // does.
                case eRosterUpdateResult.RosterUpdated:
                    ManagerSingleton<MultiplayerManager>.Instance.hasUpdatedRoster = true;
                    ManagerSingleton<MultiplayerManager>.Instance.DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterUpdated, initialRosterCheck: true, forceRosterSelection: true);
                    break;

                // A refused update only pulls the camera back; NoUpdateNeeded also sets
                // hasUpdatedRoster first.
                case eRosterUpdateResult.UserRefusedUpdate:
                    goto case eRosterUpdateResult.None;

                case eRosterUpdateResult.NoUpdateNeeded:
                    ManagerSingleton<MultiplayerManager>.Instance.hasUpdatedRoster = true;
                    goto case eRosterUpdateResult.None;

                case eRosterUpdateResult.IncompatibleRoster:
                    ManagerSingleton<MultiplayerManager>.Instance.DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterUpdateFailed, initialRosterCheck: true, forceRosterSelection: false);
                    goto case eRosterUpdateResult.None;

                case eRosterUpdateResult.DownloadCancelled:
                    ManagerSingleton<MultiplayerManager>.Instance.DisplayPopUp(PopupTransitionMap.ePopupTransition.CancelRosterDownload, initialRosterCheck: true, forceRosterSelection: false);
                    goto case eRosterUpdateResult.None;

                case eRosterUpdateResult.Error:
                    // Server offline and other errors each show a popup; a missing internet
                    // connection shows none.
                    if (error == eRosterUpdateError.RosterServerOffline)
                    {
                        ManagerSingleton<MultiplayerManager>.Instance.DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterServerOffline, initialRosterCheck: true, forceRosterSelection: false);
                    }
                    else if (error != eRosterUpdateError.NoInternetConnection)
                    {
                        ManagerSingleton<MultiplayerManager>.Instance.DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterUpdateFailed, initialRosterCheck: true, forceRosterSelection: false);
                    }

                    goto case eRosterUpdateResult.None;

                case eRosterUpdateResult.None:
                    ManagerSingleton<FrontEndSceneManager>.Instance.PlayPullBackCamera();
                    break;
            }
        }

        /// <summary>
        /// Opens the generic popup on the main user's device and registers the transition with the
        /// context's feedback component.
        /// </summary>
        protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
        {
            GFContextLib.GFContextMgr.ContextTransition transition =
                    ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
                                                                                                    (uint)popupType,
                                                                                                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);

            ((RosterCheckContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupType);
        }

        private void On3dSceneAnimationFinished(FrontEndSceneManager.eAnimationList clip)
        {
            switch (clip)
            {
                case FrontEndSceneManager.eAnimationList.CameraBack:
                    // Requests context id 36 on the main user's device once the camera pull-back
                    // animation finishes.
                    ContextMgr.RequestContextTransition(36, 0, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
                    break;
            }
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;
            RosterUpdateTask.UnSubscribeScreenSpecificRosterUpdateHandler(HandleRosterUpdateTaskOnResult);

            base.Leave(aActionTask);
            return AsyncTaskMgr.DoneInstance;
        }
    }
}
