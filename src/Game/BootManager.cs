using System;
using Game;
using GFAsyncLib;
using UnityEngine;

/// <summary>
/// Starts and drives the game's contexts; in the global namespace, where its callers look for it.
/// Kept across scene loads. Once the global data has its session, it builds the one async task
/// manager and the game's context system, preloads the first game flow contexts and enters the
/// first contexts: the logos in the game flow and the hidden debug menu. The idle context (ended
/// when start is picked on the start menu) reads the ball game model, which the persistent scene
/// makes during the initial loading: it is entered once that model exists. Each frame it updates
/// the tasks, then the contexts.
/// </summary>
public class BootManager : ManagerSingleton<BootManager>
{
	private GFAsyncTaskMgr _asyncTaskMgr;
	private GameContextSystem _gameContextSystem;
	private bool _waitingForSessionReported;
	private bool _idleStarted;

	/// <summary>
	/// Raised by ForceContextEnd, for the components that must end their context at once.
	/// </summary>
	public event Action OnForceContextEnd;

	/// <summary>
	/// Null until the boot has happened (the first frame where the session exists).
	/// </summary>
	public GameContextSystem GameContextSystem
	{
		get { return _gameContextSystem; }
	}

	/// <summary>
	/// Tells every listener to end its context now (a lost session, a forfeit, a return to the
	/// start menu).
	/// </summary>
	public void ForceContextEnd()
	{
		if (OnForceContextEnd != null)
		{
			OnForceContextEnd();
		}
	}

	protected override void Init()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		if (_gameContextSystem == null && !Boot())
		{
			return;
		}

		if (!_idleStarted && ManagerSingleton<BallGameModel>.IsValid())
		{
			_idleStarted = true;
			_gameContextSystem.GetContextMgr<IdleContextMgr>().RequestContextTransition((uint)IdleContextMgr.ContextUid.eIdleContext);
		}

		_asyncTaskMgr.Update();
		_gameContextSystem.Update(Time.deltaTime);
	}

	/// <summary>
	/// The session context manager needs the session, which the global data builds in its
	/// Start; until then the boot waits.
	/// </summary>
	private bool Boot()
	{
		if (ManagerSingleton<GlobalData>.Instance == null || ManagerSingleton<GlobalData>.Instance.Session == null)
		{
			if (!_waitingForSessionReported)
			{
				_waitingForSessionReported = true;
				Debug.Log("BootManager: waiting for the global data session before starting the contexts");
			}
			return false;
		}

		_asyncTaskMgr = new GFAsyncTaskMgr();
		_gameContextSystem = new GameContextSystem(_asyncTaskMgr, ManagerSingleton<GlobalData>.Instance.Session);

		_gameContextSystem.GameFlowContextMgr.PreloadContexts();
		_gameContextSystem.GameFlowContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eLogosContext);
		_gameContextSystem.GetContextMgr<DebugMenuContextMgr>().RequestContextTransition((uint)DebugMenuContextMgr.ContextUid.eHiddenContext);
		return true;
	}
}
