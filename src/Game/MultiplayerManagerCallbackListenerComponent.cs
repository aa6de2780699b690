/*
 * Adds direct MultiplayerManager callbacks on top of the base class's polling of GlobalData. Enter
 * stops GlobalData's in-game multiplayer listening and subscribes the handlers, and Leave
 * unsubscribes them and starts the listening again. Connecting to a server and a player connecting
 * both go to GenericOnConnectedToSomeone, which closes open popup and options flows, unlocks input
 * and requests the friendly lineup context. LoadData is a helper coroutine for screens that wait
 * on data.
 */
using UnityEngine;

namespace Game
{
    public abstract class MultiplayerManagerCallbackListenerComponent : MultiplayerGlobalDataListenerComponent
    {
        /// <summary>
        /// A null task count is passed through to the base constructor unchanged.
        /// </summary>
        public MultiplayerManagerCallbackListenerComponent(GFContextLib.GFContextComponent.ActionTaskCount taskCount = null, GFContextLib.GFContextRunScope aRunScope = GFContextLib.GFContextRunScope.eRunWhenActive)
            : base(taskCount, aRunScope)
        {

        }

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            // GlobalData's listening is stopped before these handlers are added, and Leave
            // restarts it only after removing them.
            ManagerSingleton<GlobalData>.Instance.StopIngameMultiplayerListening();     

            ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer += GenericOnConnectedToSomeone;
            ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected += GenericOnConnectedToSomeone;
            MultiplayerManager.onFailedToConnect += GenericOnFailedToConnect;
            ManagerSingleton<MultiplayerManager>.Instance.onFailedToJoin += GenericOnFailedToJoin;
            MultiplayerManager.onInviteAccepted += GenericOnInviteAccept;
            ManagerSingleton<MultiplayerManager>.Instance.onDisconnected += GenericOnDisconnected;
            return base.Enter(aActionTask);
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer -= GenericOnConnectedToSomeone;
            ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected -= GenericOnConnectedToSomeone;
            MultiplayerManager.onFailedToConnect -= GenericOnFailedToConnect;
            ManagerSingleton<MultiplayerManager>.Instance.onFailedToJoin -= GenericOnFailedToJoin;
            MultiplayerManager.onInviteAccepted -= GenericOnInviteAccept;
            ManagerSingleton<MultiplayerManager>.Instance.onDisconnected -= GenericOnDisconnected;

            ManagerSingleton<GlobalData>.Instance.StartIngameMultiplayerListening();  

            return base.Leave(aActionTask);
        }

        /// <summary>
        /// Join failures get the same handling as connection failures.
        /// </summary>
        protected virtual void GenericOnFailedToJoin(ConnectionError errorCode)
        {
            GenericOnFailedToConnect(errorCode);
        }

        /// <summary>
        /// Differs from the base version only by logging and by its fallback popup, the
        /// auto-decline variant.
        /// </summary>
        protected override void GenericOnFailedToConnect(ConnectionError errorCode)
        {
            GameFramework.debug.Log.Network("MultiplayerManagerListenerComponent.GenericOnFailedToConnect");

            ReactivateInputs();

            if (!ShowPopupForConnectionError(errorCode))
            {
                DisplayPopUp(PopupTransitionMap.ePopupTransition.FriendlySessionUnavailableAutoDecline, GameFramework.Device.Invalid);
            }
        }

        protected virtual void GenericOnConnectedToSomeone()
        {
            GameFramework.debug.Log.Network("MultiplayerManagerListenerComponent.GenericOnConnectedToSomeone");

            // Each step is null-checked. The popup and options managers come from BootManager's
            // context system, not from ContextSystem.
            if ((ManagerSingleton<BootManager>.Instance != null) && (ManagerSingleton<BootManager>.Instance.GameContextSystem != null))
            {
                if (ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<PopupFlowContextMgr>() != null)
                {
                    GameFramework.debug.Log.Network("MultiplayerManagerListenerComponent::GenericOnConnectedToSomeone - Clearing existing popups (PopupFlowContextMgr).");
                    ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
                }

                if (ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<OptionsFlowContextMgr>() != null)
                {
                    GameFramework.debug.Log.Network("MultiplayerManagerListenerComponent::GenericOnConnectedToSomeone - Clearing existing popups (OptionsFlowContextMgr).");
                    ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<OptionsFlowContextMgr>().RequestContextEnd();
                }
            }
            
            // Releases any lock taken by DeactivateInputs while waiting to connect.
            ReactivateInputs();

            // Unlike the base class handlers, there is no demo-mode check: both events always lead
            // to the friendly lineup context.
            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFriendlyModifyLineupContext, 0, (GetDevice()), true);
        }

        /// <summary>
        /// Overrides the base demo-mode branching so that both connection events use the shared
        /// handler.
        /// </summary>
        protected override void GenericConnectedToServer()
        {
            GenericOnConnectedToSomeone();
        }

        protected override void GenericPlayerConnected()
        {
            GenericOnConnectedToSomeone();
        }

        /// <summary>
        /// Hook for subclasses; empty here.
        /// </summary>
        protected virtual void GenericOnDisconnected()
        {
        }

        /// <summary>
        /// Coroutine for screens that wait on data: runs load, then yields a frame at a time until
        /// isLoaded returns true, then runs onLoaded. Started by the caller with StartCoroutine.
        /// </summary>
        protected System.Collections.IEnumerator LoadData(System.Action load, System.Func<bool> isLoaded, System.Action onLoaded)
        {
            load();

            // load runs once, on the first step of the coroutine. If isLoaded never returns true,
            // the loop keeps yielding and onLoaded never runs.
            while (!isLoaded())
            {
                yield return null;
            }

            onLoaded();
        }

    }

}
