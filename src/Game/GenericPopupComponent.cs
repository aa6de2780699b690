/*
 * Runs a generic popup whose type is the context's transition id. Enter gives that type to the
 * shared popup view, subscribes and builds the window from PopupTransitionMap. The first item
 * selection unsubscribes, records the selection as feedback for that popup type and ends the
 * context. Leave removes the handler again.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using Game.EventData;

namespace Game
{
	public class GenericPopupComponent : GFContextComponent
	{
		// Private variables
		private PopupTransitionMap.ePopupTransition _popupTransitionId;
		
		public GenericPopupComponent() : base(new ActionTaskCount(0u, 0u, 1u, 1u, 0u, 0u), GFContextRunScope.eRunNone)
		{}
		
		protected override GFAsyncTask Enter(uint aActionTask)
		{
			this._popupTransitionId = (PopupTransitionMap.ePopupTransition)this.Context.TransitionId;

			UIScreenFactory.GenericPopupViewInstance.MenuVariables.PopupId = this._popupTransitionId;

			UIScreenFactory.GenericPopupViewInstance.OnUIScreenViewEvent += OnUICallback;
			
			this.InitScreen();
			
			return AsyncTaskMgr.DoneInstance;
		}
		
		protected override GFAsyncTask Leave(uint aActionTask)
		{
			UIScreenFactory.GenericPopupViewInstance.OnUIScreenViewEvent -= OnUICallback;
			
			return AsyncTaskMgr.DoneInstance;
		}
		
		private void OnUICallback(UIEventID eventId, object obj)
		{
			switch (eventId)
			{
				case UIEventID.eItemSelection:
					UIScreenFactory.GenericPopupViewInstance.OnUIScreenViewEvent -= OnUICallback;
					EventData.ItemSelectionData data = (EventData.ItemSelectionData)obj;
					PopupTransitionMap.SetPopupFeedback(this._popupTransitionId, data);
					ContextMgr.RequestContextEnd();
					break;
			}
		}
		
		private void InitScreen()
		{
			// UserData is either a device, null, or an object array whose second element is extra
			// data for the popup. A device or null passes no extra data.
			object userdata = (this.Context.UserData is GameFramework.Device || this.Context.UserData == null) ? null : ((object[])this.Context.UserData)[1];
			PopupData popupData = PopupTransitionMap.CreatePopupData(this._popupTransitionId, UIScreenFactory.GenericPopupViewInstance.PrimaryDevice, userdata);
			// A null popupData leaves the view's window and focus unchanged.
			if(popupData != null)
			{
				UIScreenFactory.GenericPopupViewInstance.SetPopupWindow(popupData);
				UIScreenFactory.GenericPopupViewInstance.SetPopupFocus(popupData.DefaultFocus);
			}
		}
	}
}
