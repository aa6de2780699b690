using System.Collections.Generic;
using Game;
using GameFramework;
using GameFramework.debug;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The context system (GFContextLib, GFAsyncLib) through the game's own context managers, as
	/// the boot manager builds and ticks them in the small scene of ScreenScene: the game flow,
	/// the popups over it, the debug menu, and the flows that report failures.
	/// </summary>
	[Collection("Engine")]
	public class ContextSystemTests
	{
		private const uint kLogos = (uint)GameFlowContextMgr.ContextUid.eLogosContext;
		private const uint kLegal = (uint)GameFlowContextMgr.ContextUid.eLegalScreenContext;
		private const uint kPopup = (uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext;

		private readonly List<string> _errors = new List<string>();

		private void OnLog(string type, string text)
		{
			if (type != "Log" && type != "Warning")
			{
				_errors.Add(text);
			}
		}

		[Fact]
		public void TransitionLeavesTheOldContextThenEntersTheNewInDependencyOrderWithItsIdAndUserData()
		{
			Debug.LogWritten += OnLog;
			try
			{
				using (ScreenScene scene = new ScreenScene())
				{
					scene.Frames(1);

					// The logos, with no boot video, go on to the legal screen, whose component
					// shows the notice on the view the menu component has built before it.
					GameFlowContextMgr flow = scene.Contexts.GameFlowContextMgr;
					Assert.Equal(kLegal, flow.CurrentContextUid);
					Assert.Equal(kLogos, flow.PreviousContextUid);
					Assert.Equal(GFContextEnterStatus.eNotEntered, flow.Get(kLogos).EnterStatus);
					Assert.True(UIScreenFactory.LegalScreenViewInstance.uiObject.transform.Find("LegalScreen").gameObject.activeSelf);

					// A popup's transition id chooses its texts, its user data the device that
					// answers it.
					PopupFlowContextMgr popups = scene.Contexts.GetContextMgr<PopupFlowContextMgr>();
					popups.RequestContextTransition(kPopup, (uint)PopupTransitionMap.ePopupTransition.QuitGame, Device.UnityInputDevice2);
					scene.Frames(1);
					GenericPopupView quit = UIScreenFactory.GenericPopupViewInstance;
					Assert.Equal(PopupTransitionMap.ePopupTransition.QuitGame, quit.MenuVariables.PopupId);
					Assert.Equal(Device.UnityInputDevice2, quit.PrimaryDevice);

					// The next popup: the popup component lets go of the view before the menu
					// component destroys it, then the new view is built and filled.
					popups.RequestContextTransition(kPopup, (uint)PopupTransitionMap.ePopupTransition.ResetSeason, Device.UnityInputDevice1);
					scene.Frames(1);
					Assert.Null(quit.uiObject);
					Assert.Equal(PopupTransitionMap.ePopupTransition.ResetSeason, UIScreenFactory.GenericPopupViewInstance.MenuVariables.PopupId);
					Assert.DoesNotContain(_errors, e => e.Contains("failed"));
				}
			}
			finally
			{
				Debug.LogWritten -= OnLog;
			}
		}

		[Fact]
		public void BackTransitionReturnsToThePreviousContext()
		{
			using (ScreenScene scene = new ScreenScene())
			{
				scene.Frames(1);
				DebugMenuContextMgr debugMenu = scene.Contexts.GetContextMgr<DebugMenuContextMgr>();
				debugMenu.RequestContextTransition((uint)DebugMenuContextMgr.ContextUid.eVisibleContext);
				scene.Frames(1);
				Assert.True(ManagerSingleton<DebugMenu>.Instance.IsVisible());
				Assert.Equal((uint)DebugMenuContextMgr.ContextUid.eHiddenContext, debugMenu.PreviousContextUid);

				debugMenu.RequestContextBackTransition(0u, 0u, "back");
				scene.Frames(1);
				Assert.False(ManagerSingleton<DebugMenu>.Instance.IsVisible());
				Assert.Equal((uint)DebugMenuContextMgr.ContextUid.eHiddenContext, debugMenu.CurrentContextUid);
				Assert.Equal("back", debugMenu.Get(debugMenu.CurrentContextUid).UserData);

				// With nothing left to go back to, the current context stays.
				Assert.Equal(0u, debugMenu.PreviousContextUid);
				debugMenu.RequestContextBackTransition(0u, 0u, null);
				scene.Frames(1);
				Assert.Equal((uint)DebugMenuContextMgr.ContextUid.eHiddenContext, debugMenu.CurrentContextUid);
			}
		}

		[Fact]
		public void OverlayPopupUnfocusesTheScreenBeneathUntilItIsAnswered()
		{
			using (ScreenScene scene = new ScreenScene())
			{
				scene.Frames(1);
				GameFlowContextMgr flow = scene.Contexts.GameFlowContextMgr;
				PopupFlowContextMgr popups = scene.Contexts.GetContextMgr<PopupFlowContextMgr>();
				MenuContext legal = (MenuContext)flow.Get(kLegal);
				PopupButtonData answer = null;
				legal.PopupUserFeedbackComponent.onTransitionCompleted += (id, data, device) => answer = data;

				legal.PopupUserFeedbackComponent.RunTransition(popups.RequestContextTransition(kPopup,
					(uint)PopupTransitionMap.ePopupTransition.QuitGame, Device.UnityInputDevice1), PopupTransitionMap.ePopupTransition.QuitGame);
				scene.Frames(1);
				Assert.Equal(GFContextFocusStatus.eUnfocused, legal.FocusStatus);
				Assert.False(UIScreenFactory.LegalScreenViewInstance.HasFocus);
				Assert.Equal(GFContextFocusStatus.eFocused, popups.Get(kPopup).FocusStatus);

				// The pad's select answers the focused button: the popup ends, and the screen
				// beneath gets the focus back and the answer.
				InputManagerAbstractionLayer.Instance.AddInput("UI_Select_C0");
				scene.Frames(2);
				Assert.Equal(0u, popups.CurrentContextUid);
				Assert.Equal(GFContextFocusStatus.eFocused, legal.FocusStatus);
				Assert.True(UIScreenFactory.LegalScreenViewInstance.HasFocus);
				Assert.Equal(PopupButtonData.eButtonType.NegativeAnswer, answer.Type);
			}
		}

		[Fact]
		public void FailedTasksAndContextsThatCannotBeBuiltAreReported()
		{
			Debug.LogWritten += OnLog;
			try
			{
				using (ScreenScene scene = new ScreenScene())
				{
					scene.Frames(1);
					SaveGameContextMgr saveGame = scene.Contexts.GetContextMgr<SaveGameContextMgr>();
					GFContextMgr.ContextTransition save = saveGame.RequestContextTransition((uint)SaveGameContextMgr.ContextUid.eSaveGameContext);

					// The screen-size options read the signed-in user's options; none has signed
					// in yet.
					GameFlowContextMgr flow = scene.Contexts.GameFlowContextMgr;
					flow.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eOptionsScreenSizeContext, 0u, Device.UnityInputDevice1);
					scene.Frames(1);

					Assert.Equal(0u, saveGame.CurrentContextUid);
					Assert.Equal(GFAsyncLib.GFAsyncTask.Status.eFailed, save.LeaveContextTask.TaskStatus);
					Assert.Contains(_errors, e => e.Contains("SaveGameContextMgr: no context could be built for uid 1"));
					Assert.Contains(_errors, e => e.Contains("eEnter task 0 of MenuComponent in OptionsScreenSizeContext") && e.Contains("failed"));
					Assert.Contains(_errors, e => e.Contains("GameFlowContextMgr: transition to context " + (uint)GameFlowContextMgr.ContextUid.eOptionsScreenSizeContext + " finished with failed tasks"));
					Assert.Equal(GFContextEnterStatus.eEntered, flow.Get(flow.CurrentContextUid).EnterStatus);
				}
			}
			finally
			{
				Debug.LogWritten -= OnLog;
			}
		}
	}
}
