using System;
using System.IO;
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Base of everything on the field that has a body: players and umpires. It ties the object to
	/// the frame driver and to the play and camera events, drives its animator through Mecanim
	/// (animations, running speed, layer weights, head look-at parameters), moves it toward targets,
	/// switches its behaviour trees and takes part in the network state sync.
	/// </summary>
	public abstract class Character : Sellaria_GameObject, IDisposable, IStateSyncedObject
	{
		/// <summary>
		/// Why a runner walks back to the dugout.
		/// </summary>
		public enum eReturnToDugoutReason
		{
			None,
			RunScored,
			Out,
		}

		/// <summary>
		/// Look-at parameters of this character (which set is current changes with what it does).
		/// </summary>
		protected PlayerCommon _playerCommon;

		/// <summary>
		/// Frame driver given to Init; Execute is registered on its logic phase.
		/// </summary>
		protected IExecute _executer;
		private AnimData _currentAnim;

		#region Properties
		/// <summary>
		/// The animator wrapper of the current body model.
		/// </summary>
		public Mecanim Mecanim { get; protected set; }

		/// <summary>
		/// Transform of the animated body; root motion moves it away from the character's own
		/// transform until ResetLocalTransform brings it back.
		/// </summary>
		public Transform MecanimTransform
		{
			get { return Mecanim != null ? Mecanim.transform : null; }
		}

		/// <summary>
		/// Receiver of the animation events of the current body model (it sits beside its
		/// Animator); null while there is no model.
		/// </summary>
		public AnimationEventDispatcher AnimationEventDispatcher
		{
			get
			{
				if (Mecanim == null || Mecanim.Animator == null)
				{
					return null;
				}
				return Mecanim.Animator.GetComponent<AnimationEventDispatcher>();
			}
		}

		/// <summary>
		/// The behaviour tree enabled by the last EnableBT.
		/// </summary>
		public PlayerBT CurrentBT { get; private set; }

		/// <summary>
		/// What the character keeps its head turned to (a runner or a base), or null.
		/// </summary>
		public Sellaria_GameObject LookAtTarget { get; set; }

		public AnimationConstants AnimationConstants
		{
			get { return ManagerSingleton<BallGameModel>.Instance.AnimationConstants; }
		}

		public bool IsNetworkObserver
		{
			get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
		}

		protected bool IsMultiplayer
		{
			get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; }
		}
		#endregion

		#region Unity callbacks
		protected override void Awake()
		{
			base.Awake();
			_playerCommon = GetComponent<PlayerCommon>();
		}

		/// <summary>
		/// A character made by the player factory reports its end to it, as the ball and the bases
		/// do, so the factory knows when all it was asked to destroy is gone.
		/// </summary>
		protected override void OnDestroy()
		{
			if (ManagerSingleton<PlayerFactory>.IsValid())
			{
				ManagerSingleton<PlayerFactory>.Instance.OnInstanceDestroyed(this);
			}

			base.OnDestroy();
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// Starts the frame updates and the play and camera event handlers.
		/// </summary>
		public virtual void Init(IExecute executer)
		{
			_executer = executer;
			_executer.OnLogic += Execute;

			ManagerSingleton<BallGameModel>.Instance.OnPlayReset += OnPlayReset;
			ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += OnRestoreInProgressGame;
			ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged += OnCameraModeChanged;
			ManagerSingleton<SimulationManager>.Instance.OnPauseChanged += OnPauseChanged;
		}

		/// <summary>
		/// Undoes Init and leaves the network state sync.
		/// </summary>
		public virtual void Dispose()
		{
			if (_executer != null)
			{
				_executer.OnLogic -= Execute;
				_executer = null;
			}

			if (ManagerSingleton<BallGameModel>.IsValid())
			{
				ManagerSingleton<BallGameModel>.Instance.OnPlayReset -= OnPlayReset;
				ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame -= OnRestoreInProgressGame;
			}
			if (ManagerSingleton<CameraManager>.IsValid())
			{
				ManagerSingleton<CameraManager>.Instance.OnCameraModeChanged -= OnCameraModeChanged;
			}
			if (ManagerSingleton<SimulationManager>.IsValid())
			{
				ManagerSingleton<SimulationManager>.Instance.OnPauseChanged -= OnPauseChanged;
			}
			if (ManagerSingleton<MultiplayerManager>.IsValid())
			{
				ManagerSingleton<MultiplayerManager>.Instance.StateSyncNetworkView.RemoveStateSyncedObject(this);
			}

			CurrentBT = null;
			LookAtTarget = null;
			_currentAnim = null;
		}

		/// <summary>
		/// Runs on every logic frame once Init has been called.
		/// </summary>
		public virtual void Execute(float deltaTime)
		{
		}

		/// <summary>
		/// A new play starts: the animation state is cleared.
		/// </summary>
		protected virtual void OnPlayReset(bool newHalfInning, bool newBatter)
		{
			OnAnimationReset();
		}

		/// <summary>
		/// A saved game is restored: its play starts as a reset play does, with no new half inning
		/// or batter.
		/// </summary>
		private void OnRestoreInProgressGame()
		{
			OnPlayReset(false, false);
		}

		/// <summary>
		/// The animator stands still while the simulation is paused, as a new animator does (see
		/// Mecanim.Animator).
		/// </summary>
		private void OnPauseChanged(bool paused, bool fromMenu)
		{
			if (Mecanim != null && Mecanim.Animator != null)
			{
				Mecanim.speed = paused ? 0.0f : 1.0f;
			}
		}

		protected virtual void OnAnimationReset()
		{
			ClearCurrentAnim();
		}

		protected virtual void OnCameraModeChanged(CameraMode cameraMode)
		{
		}

		/// <summary>
		/// Called by the animator's IK pass, where look-at positions and weights are set.
		/// </summary>
		protected virtual void OnAnimatorIKEvent(int layerIndex)
		{
		}

		protected virtual void SubscribeAnimationEvents()
		{
			AnimationEventDispatcher dispatcher = AnimationEventDispatcher;
			if (dispatcher != null)
			{
				dispatcher.OnAnimatorIKEvent += OnAnimatorIKEvent;
			}
		}

		protected virtual void UnsubscribeAnimationEvents()
		{
			AnimationEventDispatcher dispatcher = AnimationEventDispatcher;
			if (dispatcher != null)
			{
				dispatcher.OnAnimatorIKEvent -= OnAnimatorIKEvent;
			}
		}

		/// <summary>
		/// True unless a person controls this character.
		/// </summary>
		public virtual bool IsAIControlled()
		{
			return true;
		}
		#endregion

		#region Animation
		public void PlayAnim(DefAnimHelper.AnimType type)
		{
			PlayAnim(DefAnimHelper.GetAnimData(type));
		}

		public void PlayAnim(OffAnimHelper.AnimType type)
		{
			PlayAnim(OffAnimHelper.GetAnimData(type));
		}

		public void PlayAnim(UmpAnimHelper.AnimType type)
		{
			PlayAnim(UmpAnimHelper.GetAnimData(type));
		}

		/// <summary>
		/// A transition is started by setting its trigger; a state is cross-faded to over its blend
		/// time. Nothing is played for missing data.
		/// </summary>
		public void PlayAnim(AnimData animData)
		{
			if (animData == null)
			{
				return;
			}

			if (animData.IsTransition)
			{
				Mecanim.SetTrigger(animData.Hash);
			}
			else
			{
				Mecanim.Crossfade(animData.Hash, animData.BlendTime, 0.0f);
			}
			_currentAnim = animData;
		}

		/// <summary>
		/// Withdraws the trigger of the last transition played, if it has not fired yet.
		/// </summary>
		public void ClearCurrentAnim()
		{
			if (_currentAnim != null && _currentAnim.IsTransition && Mecanim != null)
			{
				Mecanim.ResetTrigger(_currentAnim.Hash);
			}
			_currentAnim = null;
		}

		/// <summary>
		/// True while the base layer's current state carries the tag.
		/// </summary>
		public bool IsAnimPlaying(int tagHash)
		{
			return Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == tagHash;
		}

		/// <summary>
		/// True while the base layer is in the state (full path hash).
		/// </summary>
		public bool IsAnimStatePlaying(int stateHash)
		{
			return Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash == stateHash;
		}

		/// <summary>
		/// Name of the base layer's current state, as far as Mecanim knows it.
		/// </summary>
		public string GetCurrentAnimName()
		{
			return Mecanim.HashToString(Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash);
		}

		/// <summary>
		/// Sets the run blend from a moving speed: the speed as a fraction of the fastest speed the
		/// running animation covers unscaled, kept within 0 and 1.
		/// </summary>
		public void SetRunningAnimationSpeed(float speed)
		{
			float maxSpeed = GetMaxUnscaledRunningSpeed();
			float value = maxSpeed > 0.0f ? Mathf.Clamp01(speed / maxSpeed) : 0.0f;
			SetRunningAnimationSpeedDirect(value);
		}

		/// <summary>
		/// Sets the run blend (0 to 1) as given.
		/// </summary>
		public void SetRunningAnimationSpeedDirect(float value)
		{
			Mecanim.SetFloat(CommonAnimHelper.RunSpeedHash, value);
		}

		/// <summary>
		/// Picks one of the animator states whose name matches searchStr, by setting the random
		/// parameter to an index below their count.
		/// </summary>
		public void SetRandomAnimParam(string searchStr)
		{
			int count = GetRandomAnimCount(searchStr);
			int index = count > 1 ? UnityEngine.Random.Range(0, count) : 0;
			Mecanim.SetInt(CommonAnimHelper.RandomHash, index);
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			Mecanim.Animator.SetLayerWeight(layerIndex, weight);
		}

		/// <summary>
		/// Brings the animated body back onto the character's own transform.
		/// </summary>
		public void ResetLocalTransform()
		{
			Transform bodyTransform = MecanimTransform;
			if (bodyTransform != null)
			{
				bodyTransform.localPosition = Vector3.zero;
				bodyTransform.localRotation = Quaternion.identity;
			}
		}

		/// <summary>
		/// The running-speed band last given to the animator (its iRunningSpeed value).
		/// </summary>
		public int GetiRunningSpeed()
		{
			return Mecanim.GetInt(CommonAnimHelper.iRunningSpeedHash);
		}

		/// <summary>
		/// The running-speed band of the current moving speed.
		/// </summary>
		public eCatchRunSpeed MoveSpeedToAnimRunSpeed()
		{
			return eCatchRunSpeedExt.MoveSpeedToEnumSpeed(GetMoveSpeed());
		}

		/// <summary>
		/// Number of animator states matching searchStr; none by default.
		/// </summary>
		protected virtual int GetRandomAnimCount(string searchStr)
		{
			return 0;
		}

		/// <summary>
		/// Fastest moving speed the running animation covers at its own pace.
		/// </summary>
		protected virtual float GetMaxUnscaledRunningSpeed()
		{
			return 1.0f;
		}
		#endregion

		#region Look at
		public void SetLookAtParams(PlayerCommon.eLookAtParameters lookAtParams)
		{
			_playerCommon.SetLookAtParams(lookAtParams);
		}

		/// <summary>
		/// Widest angle (degrees) between facing and a target the head still turns to.
		/// </summary>
		public float GetMaxLookAtAngle()
		{
			return _playerCommon.MaxHeadTrackAngle;
		}
		#endregion

		#region Movement
		/// <summary>
		/// Current moving speed; a character that never walks reports 0.
		/// </summary>
		protected virtual float GetMoveSpeed()
		{
			return 0.0f;
		}

		/// <summary>
		/// Moves along the ground toward the target, by at most maxDistance.
		/// </summary>
		public virtual void MoveToward(Vector3 target, float maxDistance)
		{
			SetPosition(GetPosition() + GetMoveDisplacement(target, maxDistance));
		}

		/// <summary>
		/// The ground step toward the target: the whole way when it is closer than maxDistance,
		/// else maxDistance along the way.
		/// </summary>
		protected Vector3 GetMoveDisplacement(Vector3 target, float maxDistance)
		{
			Vector3 displacement = target - GetPosition();
			displacement.y = 0.0f;
			float distance = displacement.magnitude;
			if (distance > maxDistance)
			{
				displacement = distance > 0.0f ? displacement * (Mathf.Max(maxDistance, 0.0f) / distance) : Vector3.zero;
			}
			return displacement;
		}
		#endregion

		#region Behaviour trees
		/// <summary>
		/// Switches to the character's tree of the given kind: the current tree is disabled, the
		/// new one enabled and told whether the AI runs it.
		/// </summary>
		public void EnableBT(eBTType type, bool isAI)
		{
			PlayerBT target = null;
			PlayerBT[] trees = GetComponents<PlayerBT>();
			for (int i = 0; i < trees.Length; ++i)
			{
				if (trees[i].BTType == type)
				{
					target = trees[i];
					break;
				}
			}

			if (target == null)
			{
				Debug.LogError(name + " has no behaviour tree of type " + type);
				return;
			}

			if (CurrentBT != null && CurrentBT != target)
			{
				CurrentBT.enabled = false;
			}
			target.enabled = true;
			CurrentBT = target;
			CurrentBT.SetAIVariable(isAI);
		}
		#endregion

		#region Network
		/// <summary>
		/// Sends the call to the other peers when this side runs the play in a connected game.
		/// </summary>
		public void SendServerToClientRPC(string name, RPCMode mode, params object[] args)
		{
			if (IsMultiplayer && !IsNetworkObserver && MultiplayerManager.IsConnected)
			{
				ManagerSingleton<RPCManager>.Instance.SendRPC(GetComponent<NetworkView>(), eRPCType.Character, name, mode, args);
			}
		}

		/// <summary>
		/// A character whose sync stops while invisible is not synced while none of its renderers
		/// is shown (enabled on an active object).
		/// </summary>
		public virtual bool StateSyncRequired
		{
			get { return !StopNetworkSyncWhenInvisible || IsVisible(); }
		}

		protected virtual bool StopNetworkSyncWhenInvisible
		{
			get { return false; }
		}

		public abstract eStateSyncedObjectType StateSyncedObjectType { get; }

		public abstract int StateSyncedObjectNumber { get; }

		public abstract int StateSyncSkipPerUpdate { get; }

		/// <summary>
		/// The character itself adds nothing to the stream; subclasses write their state after
		/// calling this.
		/// </summary>
		public virtual void SerializeNetworkView(BinaryWriter writer)
		{
		}

		public virtual void DeserializeNetworkView(BinaryReader reader, int number)
		{
		}

		/// <summary>
		/// Skips what SerializeNetworkView of a bare character writes (nothing).
		/// </summary>
		public static void FlushStreamData(BinaryReader reader)
		{
		}

		private bool IsVisible()
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; ++i)
			{
				if (renderers[i].enabled && renderers[i].gameObject.activeInHierarchy)
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
