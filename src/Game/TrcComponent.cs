/*
 * Shows a lost-controller popup while its context is active and sets the static blocking flag for
 * the duration. A full press and release of select, seen by the focus controller, ends the
 * context. The onTrcDone callback goes either to the popup view or straight to its subscribers
 * with the pressing device. Leave unhooks the input handler and replaces the event with an empty
 * delegate, so subscribers last only for one showing.
 */
using UnityEngine;

using System;
using UnityEngine.SceneManagement;



using GFAsyncLib;
using GFContextLib;







using Device = GameFramework.Device;
using GameFramework.Bundle;

namespace Game
{
	public class TrcComponent : GFContextLib.GFContextComponent
	{
		#region DELEGATES

		public delegate void TrcDone( Device device );

		#endregion


		private GFContextMgr.ContextTransition _dialogTransition;
        /// <summary>
        /// Requires a press before the release, so a release carried over from before the popup
        /// opened is ignored.
        /// </summary>
        bool wasPressed = false;
		public TrcComponent()

			:base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 ), 0 )
		{
		}

		public static bool IsTrcPopupBlocking = false;
		/// <summary>
		/// Starts as an empty delegate so it can be invoked without a null check; Leave resets it,
		/// dropping all subscribers.
		/// </summary>
		static public event TrcDone onTrcDone = delegate( Device a )
		{
		};

		/// <summary>
		/// Active means the TRC flow manager's current context is the TRC context.
		/// </summary>
		public static bool IsActive()
		{
			uint currentContext = ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<TrcFlowContextMgr>().CurrentContextUid;
			return currentContext == (uint)TrcFlowContextMgr.ContextUid.eTrcContext;
		}

		protected override GFAsyncTask Enter( uint aActionTask )
		{
			UIScreenViewMgr.Instance.FocusController.OnInputSelectReceived += OnSelectInput;
			UIScreenViewMgr.Instance.FocusController.ResetDevicesMapping();
			UIScreenViewMgr.Instance.FocusController.Activate();

			InitScreen();

            wasPressed = false;
			// The flag is cleared only on the path that has no popup view instance.
			IsTrcPopupBlocking = true;
			return AsyncTaskMgr.DoneInstance;
		}
		
		protected override GFAsyncTask Leave( uint aActionTask )
		{
			UIScreenViewMgr.Instance.FocusController.OnInputSelectReceived -= OnSelectInput;
			
			onTrcDone = delegate( Device device )
			{
			};
			
			return AsyncTaskMgr.DoneInstance;
		}
		

		private void OnSelectInput(bool isDown, Device device)
		{
			if (isDown)
			{
				wasPressed = true;
			}
			else
			{
				if (!isDown && wasPressed)
				{
					if (UIScreenFactory.TrcViewInstance != null)
					{
						// The view receives the callback to report completion; the blocking flag
						// is not cleared on this path.
						UIScreenFactory.TrcViewInstance.OnTrcCloseRequested(device, onTrcDone);
						ContextMgr.RequestContextEnd();
					}
					else
					{
						// Copied first so that the subscribers invoked are the ones registered
						// before the end request, even if Leave replaces the event.
						TrcDone tempTrcDoneDelegate = onTrcDone;
						ContextMgr.RequestContextEnd();
						tempTrcDoneDelegate(device);
						IsTrcPopupBlocking = false;
					}
				}
			}
		}

		private void InitScreen()
		{

		    string trcDescription = UILocalization.kLostControllerDescription;
            
		    var popupData = new PopupData
		    {
			    PopupTitle = UILocalization.kLostControllerTitle,
			    PopupDescription = trcDescription,

			    IsCancelable = false,
			    DefaultFocus = 0,
			    SortingType = ePopupButtonSorting.Horizontal,

			    Data = new System.Collections.Generic.List<PopupButtonData>
			    {
				    new PopupButtonData
				    {
						Type = PopupButtonData.eButtonType.PositiveAnswer,
					    Label = UILocalization.kPopupAnswerOk
				    }
			    },
		    };
        
			// Assumes the popup view instance exists when the context is entered.
			UIScreenFactory.TrcViewInstance.SetPopupWindow(popupData);

			UIScreenFactory.TrcViewInstance.SetPopupFocus(popupData.DefaultFocus);
		}

	}
}
