using System.Collections.Generic;
using Game;
using GFAsyncLib;
using GFContextLib;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The context system (GFContextLib, GFAsyncLib) driven frame by frame. The failure test goes
	/// through the game's SaveGameContextMgr; the others through a small flow of test contexts,
	/// since the game's other context managers do not build yet.
	/// </summary>
	public class ContextSystemTests
	{
		/// <summary>
		/// Records each task of its actions in a shared log; Enter can be made to fail.
		/// </summary>
		private class RecordingComponent : GFContextComponent
		{
			private readonly string _name;
			private readonly List<string> _log;

			public bool FailEnter;

			public RecordingComponent(string name, List<string> log)
				: base(new ActionTaskCount(0u, 0u, 1u, 1u, 1u, 1u))
			{
				_name = name;
				_log = log;
			}

			protected override GFAsyncTask Enter(uint aActionTaskUid)
			{
				_log.Add(_name + ".Enter " + Context.UserData);
				return FailEnter ? AsyncTaskMgr.FailedInstance : base.Enter(aActionTaskUid);
			}

			protected override GFAsyncTask Leave(uint aActionTaskUid)
			{
				_log.Add(_name + ".Leave");
				return base.Leave(aActionTaskUid);
			}

			protected override GFAsyncTask Unfocus(uint aActionTaskUid)
			{
				_log.Add(_name + ".Unfocus");
				return base.Unfocus(aActionTaskUid);
			}

			protected override GFAsyncTask Focus(uint aActionTaskUid)
			{
				_log.Add(_name + ".Focus");
				return base.Focus(aActionTaskUid);
			}
		}

		/// <summary>
		/// Two components, added screen first: the screen enters after the data and leaves before
		/// it.
		/// </summary>
		private class RecordingContext : GFContext
		{
			public readonly RecordingComponent Data;
			public readonly RecordingComponent Screen;

			public RecordingContext(GFAsyncTaskMgr asyncTaskMgr, string name, List<string> log)
				: base(asyncTaskMgr)
			{
				Screen = new RecordingComponent(name + "Screen", log);
				Data = new RecordingComponent(name + "Data", log);
				AddContextComponent(Screen);
				AddContextComponent(Data);
				AddContextComponentDependency(GFContextAction.eEnter, Data, Screen);
				AddContextComponentDependency(GFContextAction.eLeave, Screen, Data);
			}
		}

		private class RecordingFlowMgr : GFContextMgr
		{
			private readonly string _name;
			private readonly List<string> _log;

			public RecordingFlowMgr(GFAsyncTaskMgr asyncTaskMgr, string name, List<string> log)
				: base(asyncTaskMgr)
			{
				_name = name;
				_log = log;
				RegisterContextUid(1u, false);
				RegisterContextUid(2u, false);
			}

			protected override GFContext CreateContext(uint aContextUid)
			{
				return new RecordingContext(AsyncTaskMgr, _name + aContextUid, _log);
			}
		}

		private class TestSystem : GFContextSystem
		{
			public TestSystem(params GFContextMgr[] contextMgrs)
			{
				foreach (GFContextMgr contextMgr in contextMgrs)
				{
					AddContextMgr(contextMgr, true);
				}
			}
		}

		private readonly GFAsyncTaskMgr _asyncTaskMgr = new GFAsyncTaskMgr();
		private readonly List<string> _log = new List<string>();

		private void Frame(GFContextSystem system)
		{
			_asyncTaskMgr.Update();
			system.Update(1f / 30f);
		}

		[Fact]
		public void TransitionLeavesTheOldContextThenEntersTheNewInDependencyOrderWithItsUserData()
		{
			var flow = new RecordingFlowMgr(_asyncTaskMgr, "Menu", _log);
			var system = new TestSystem(flow);
			flow.RequestContextTransition(1u, 0u, "first");
			Frame(system);
			_log.Clear();

			flow.RequestContextTransition(2u, 7u, "second");
			Frame(system);

			Assert.Equal(new[] { "Menu1Screen.Leave", "Menu1Data.Leave", "Menu2Data.Enter second", "Menu2Screen.Enter second" }, _log);
			Assert.Equal(2u, flow.CurrentContextUid);
			Assert.Equal(7u, flow.Get(2u).TransitionId);
			Assert.Equal(GFContextEnterStatus.eEntered, flow.Get(2u).EnterStatus);
			Assert.Equal(GFContextEnterStatus.eNotEntered, flow.Get(1u).EnterStatus);
		}

		[Fact]
		public void BackTransitionReturnsToThePreviousContext()
		{
			var flow = new RecordingFlowMgr(_asyncTaskMgr, "Menu", _log);
			var system = new TestSystem(flow);
			flow.RequestContextTransition(1u, 0u, "first");
			flow.RequestContextTransition(2u, 0u, "second");
			Frame(system);
			Assert.Equal(1u, flow.PreviousContextUid);

			flow.RequestContextBackTransition(0u, 0u, "back");
			Frame(system);

			Assert.Equal(1u, flow.CurrentContextUid);
			Assert.Equal(0u, flow.PreviousContextUid);
			Assert.Equal("Menu1Screen.Enter back", _log[_log.Count - 1]);
		}

		[Fact]
		public void OverlayContextUnfocusesTheContextBeneathUntilItIsLeft()
		{
			var game = new RecordingFlowMgr(_asyncTaskMgr, "Game", _log);
			var popup = new RecordingFlowMgr(_asyncTaskMgr, "Popup", _log);
			var system = new TestSystem(game, popup);
			game.RequestContextTransition(1u);
			Frame(system);

			GFContextMgr.ContextTransition popupTransition = popup.RequestContextTransition(1u, 3u, null, true);
			Frame(system);
			Frame(system);
			Assert.Equal(GFContextFocusStatus.eUnfocused, game.Get(1u).FocusStatus);
			Assert.Equal(GFContextFocusStatus.eFocused, popup.Get(1u).FocusStatus);
			Assert.Contains("Game1Screen.Unfocus", _log);
			Assert.False(popupTransition.LeaveContextTask.IsDone);

			popup.RequestContextEnd();
			Frame(system);
			Frame(system);
			Assert.True(popupTransition.LeaveContextTask.IsDone);
			Assert.Equal(GFContextFocusStatus.eFocused, game.Get(1u).FocusStatus);
			Assert.Equal("Game1Data.Focus", _log[_log.Count - 1]);
		}

		[Fact]
		public void FailedTasksAndContextsThatCannotBeBuiltAreReported()
		{
			var errors = new List<string>();
			System.Action<string, string> onLog = (type, text) => { if (type != "Log") errors.Add(text); };
			Debug.LogWritten += onLog;
			try
			{
				var flow = new RecordingFlowMgr(_asyncTaskMgr, "Failing", _log);
				var saveGame = new SaveGameContextMgr(_asyncTaskMgr);
				var system = new TestSystem(flow, saveGame);

				GFContextMgr.ContextTransition save = saveGame.RequestContextTransition((uint)SaveGameContextMgr.ContextUid.eSaveGameContext);
				flow.RequestContextTransition(1u);
				Frame(system);
				((RecordingContext)flow.Get(1u)).Data.FailEnter = true;
				flow.RequestContextTransition(2u);
				flow.RequestContextTransition(1u);
				Frame(system);

				Assert.Equal(0u, saveGame.CurrentContextUid);
				Assert.Equal(GFAsyncTask.Status.eFailed, save.LeaveContextTask.TaskStatus);
				Assert.Contains(errors, e => e.Contains("SaveGameContextMgr: no context could be built for uid 1"));
				Assert.Contains(errors, e => e.Contains("eEnter task 0 of RecordingComponent") && e.Contains("failed"));
				Assert.Contains(errors, e => e.Contains("RecordingFlowMgr: transition to context 1 finished with failed tasks"));
				Assert.Equal(GFContextEnterStatus.eEntered, flow.Get(1u).EnterStatus);
			}
			finally
			{
				Debug.LogWritten -= onLog;
			}
		}
	}
}
