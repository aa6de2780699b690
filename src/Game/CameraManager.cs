using UnityEngine;
using System;
using System.IO;
using GameFramework;
using GameFramework.debug;
using static Game.UILocalization;

#if !MONO_SCRIPT_LIBRARY
namespace Game
{
	public class CameraManager : ManagerSingleton<CameraManager>, IDisposable, IStateSyncedObject
	{
		public enum CameraInstance
		{
			Main = 0,
			FirstBase,
			ThirdBase,
			Cutscene,
			HomeRunSequence,
			FreeCam,
		}

		// event calls
		public delegate void CameraModeChanged(CameraMode mode);
		public delegate void SideCameraChange(bool firstBaseCameraActive, bool thirdBaseCameraActive);

		// all cameras defined in the scene
		Camera[] _cameraList = null;
		UInt32 _mainCameraIndex = 0;
		UInt32 _firstBaseCameraIndex = 0;
		UInt32 _thirdBaseCameraIndex = 0;
		UInt32 _cutsceneCameraIndex = 0;
		UInt32 _freeCameraIndex = 0;
		bool _firstBaseCameraEnable = false;
		bool _thirdBaseCameraEnable = false;

		public bool _PiPrenderToggle = true;
		public void togglePipRender()
		{
			_PiPrenderToggle = !_PiPrenderToggle;
		}

		static bool kAlternateCameraToggle = false;
		void UpdatePiPCameras()
		{
			if (QualityManager.currentQualityLevel == QualityManager.eQuality.Normal)
				togglePipRender();


			_cameraList[_firstBaseCameraIndex].enabled = false;
			_cameraList[_thirdBaseCameraIndex].enabled = false;
			if (_PiPrenderToggle)
			{
				if (_firstBaseCameraEnable && _thirdBaseCameraEnable)
				{
					_cameraList[_firstBaseCameraIndex].enabled = kAlternateCameraToggle;
					_cameraList[_thirdBaseCameraIndex].enabled = !kAlternateCameraToggle;
					kAlternateCameraToggle = !kAlternateCameraToggle;
				}
				else
				{
					_cameraList[_firstBaseCameraIndex].enabled = _firstBaseCameraEnable && _PiPrenderToggle;
					_cameraList[_thirdBaseCameraIndex].enabled = _thirdBaseCameraEnable && _PiPrenderToggle;
				}
			}
		}

		MainCamera _mainCameraComponent = null;
		public CameraConstants CameraConstants { get { return this._cameraConstants; } }

		public CameraMode CurrentMode { get { return this._mainCameraComponent.CurrentMode; } }

		public event CameraModeChanged OnCameraModeChanged = delegate { };
		public event SideCameraChange OnSideCameraChange = delegate { };

		[SerializeField]
		private GameObject _cameraContainerPrefab = null;

		[SerializeField]
		private CameraConstants _cameraConstants = null;

		private Task task;

		private bool IsMultiplayer
		{
			get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; }
		}

		protected override void Init()
		{
			ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted += this.OnSetupCompleted;

			this._cameraList = GameObject.Instantiate(this._cameraContainerPrefab).GetComponentsInChildren<Camera>();
			for (UInt32 i = 0; i < this._cameraList.Length; i++)
			{
				this._cameraList[i].enabled = true;
				if (this._cameraList[i].name == "MainCamera")
				{
					this._mainCameraIndex = i;
					this._mainCameraComponent = this._cameraList[i].GetComponent<MainCamera>();
				}
				else if (this._cameraList[i].name == "FirstBaseCamera")
				{
					this._cameraList[i].enabled = false;
					this._firstBaseCameraIndex = i;
				}
				else if (this._cameraList[i].name == "ThirdBaseCamera")
				{
					this._cameraList[i].enabled = false;
					this._thirdBaseCameraIndex = i;
				}
				else if (this._cameraList[i].name == "CutsceneCamera")
				{
					this._cameraList[i].enabled = false;
					this._cutsceneCameraIndex = i;
				}
				else if (this._cameraList[i].name == "FreeCam")
				{
					this._cameraList[i].enabled = false;
					this._freeCameraIndex = i;
					GameObject.Destroy(this._cameraList[i].gameObject);
				}
			}
		}

		public Camera[] GetAllCameras()
		{
			return this._cameraList;
		}

		public void Dispose()
		{
			ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled -= this.OnFieldingModeEnabled;
			ManagerSingleton<BallGameModel>.Instance.OnOutroStarted -= this.OnOutroStarted;
			ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= this.OnSetupCompleted;
			ManagerSingleton<SimulationManager>.Instance.OnCamera -= this.Execute;
			this._mainCameraComponent.enabled = false;
		}

		private void OnSetupCompleted()
		{
			ManagerSingleton<SimulationManager>.Instance.OnCamera += this.Execute;
			ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled += this.OnFieldingModeEnabled;
			ManagerSingleton<BallGameModel>.Instance.OnOutroStarted += this.OnOutroStarted;
		}

        protected override void DoDestroy()
        {
            if (ManagerSingleton<BallGameModel>.IsValid())
            {
                ManagerSingleton<BallGameModel>.Instance.OnFieldingModeEnabled -= this.OnFieldingModeEnabled;
                ManagerSingleton<BallGameModel>.Instance.OnOutroStarted -= this.OnOutroStarted;
                ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= this.OnSetupCompleted;
            }
            if (ManagerSingleton<SimulationManager>.IsValid())
            {
                ManagerSingleton<SimulationManager>.Instance.OnCamera -= this.Execute;
            }
            
            if (ManagerSingleton<MultiplayerManager>.IsValid())
            {
                ManagerSingleton<MultiplayerManager>.Instance.StateSyncNetworkView.RemoveStateSyncedObject(this);
            }
            
            base.DoDestroy();
        }

        public void Execute(Single deltaTime)
		{
			UpdatePiPCameras();

			if (this.task != null)
			{
				Task.Status status = this.task.Execute(deltaTime);
				if (status == Task.Status.Succeeded)
					this.task = null;
			}
		}

		public Camera GetCamera(CameraInstance camera)
		{
			UInt32 index = 0;
			switch (camera)
			{
				case CameraInstance.Main:                index = this._mainCameraIndex; break;
				case CameraInstance.FirstBase:           index = this._firstBaseCameraIndex; break;
				case CameraInstance.ThirdBase:           index = this._thirdBaseCameraIndex; break;
				case CameraInstance.Cutscene:            index = this._cutsceneCameraIndex; break;
				case CameraInstance.FreeCam:			 index = this._freeCameraIndex; break;
				default: break;
			}
			return this._cameraList[index];
		}

		public void ChangeMode(CameraMode mode, Single forceDelay = -1f)
		{
			if (this.IsNetworkObserver && MultiplayerManager.IsConnected)
				return;

			Single delay = 0.0f;
			CameraMode old = this._mainCameraComponent.CurrentMode;
			if (old != mode)
			{
				if (old == CameraMode.Bat && mode == CameraMode.Fielding)
				{
					if (forceDelay != -1f)
						delay = forceDelay;
					else
						delay = CameraConstants.BattingToFieldingDelay;
				}
				else if (old == CameraMode.Fielding && mode == CameraMode.Bat)
				{
					if (forceDelay != -1f)
						delay = forceDelay;
					else
						delay = CameraConstants.FieldingToBattingDelay;
				}

				if (delay == 0.0f)
					this.DoChangeMode(mode);
				else
					this.task = new TaskSequence(new TimerTask(delay, !true), new DelegateTask(() => { this.DoChangeMode(mode); }));
			}
			else
				this.task = null;
		}

		public void SetSideCameraActive(eThrowLocation aBase, bool isActive)
		{
			if (this.IsNetworkObserver && MultiplayerManager.IsConnected)
				return;

			SetSideCameraActiveInternal(aBase, isActive);
		}

		private void SetSideCameraActiveInternal(eThrowLocation aBase, bool isActive)
		{
			bool notify = false;

			Camera firstBaseCamera = this._cameraList[this._firstBaseCameraIndex];
			Camera thirdBaseCamera = this._cameraList[this._thirdBaseCameraIndex];

			if (aBase == eThrowLocation.ke_FirstBase)
			{
				if (this._firstBaseCameraEnable != isActive)
				{
					Log.Network("Setting firstBaseCamera.enabled = " + isActive);
					this._firstBaseCameraEnable = firstBaseCamera.enabled = isActive;
					notify = true;
				}
			}
			else if (aBase == eThrowLocation.ke_ThirdBase)
			{
				if (this._thirdBaseCameraEnable != isActive)
				{
					Log.Network("Setting thirdBaseCamera.enabled = " + isActive);
					this._thirdBaseCameraEnable = thirdBaseCamera.enabled = isActive;
					notify = true;
				}
			}

			if (notify)
				OnSideCameraChange(this._firstBaseCameraEnable, this._thirdBaseCameraEnable);
		}

		public bool IsSideCameraActive(eThrowLocation aBase)
		{
			bool active = false;
			if (aBase == eThrowLocation.ke_FirstBase)
				active = this._firstBaseCameraEnable;
			else if (aBase == eThrowLocation.ke_ThirdBase)
				active = this._thirdBaseCameraEnable;
			
			return active;
		}

		public void StopFollowing()
		{
			this._mainCameraComponent.StopFollowing();
		}

		private void OnOutroStarted()
		{
			if (IsSideCameraActive(eThrowLocation.ke_FirstBase))
				SetSideCameraActive(eThrowLocation.ke_FirstBase, false);
			if (IsSideCameraActive(eThrowLocation.ke_ThirdBase))
				SetSideCameraActive(eThrowLocation.ke_ThirdBase, false);
		}

		private void DoChangeMode(CameraMode mode)
		{
			Log.Network("CameraManager.DoChangeMode(" + mode + ")");
			this._mainCameraComponent.ChangeMode(mode);
			OnCameraModeChanged.Invoke(mode);
		}

		private void OnFieldingModeEnabled(bool enabled, Single delay)
		{
			if (this.IsNetworkObserver && MultiplayerManager.IsConnected)
				return;

			if (enabled)
				this.ChangeMode(CameraMode.Fielding, delay);
			else
				this.ChangeMode(CameraMode.Bat, delay);
		}

		#region IStateSyncedObject
		protected override void Awake()
		{
			base.Awake();

			GetComponent<NetworkView>().group = (int)MultiplayerManager.Group.Camera;

			ManagerSingleton<MultiplayerManager>.Instance.StateSyncNetworkView.AddStateSyncedObject(this);
		}

		public bool IsNetworkObserver
		{
			get { return ManagerSingleton<BallGameModel>.Instance.IsNetworkObserver; }
		}

		public void SetNetworkViewID(NetworkViewID viewID)
		{
			SetNetworkViewID(viewID, MultiplayerManager.BarrierId.SetCameraViewID);
		}

		public void UnsetNetworkViewID()
		{
			SetNetworkViewID(NetworkViewID.unassigned, MultiplayerManager.BarrierId.UnsetCameraViewID);
		}

		private void SetNetworkViewID(NetworkViewID viewID, MultiplayerManager.BarrierId barrierId)
		{
			this.GetComponent<NetworkView>().viewID = viewID;

			if (MultiplayerManager.IsConnected)
				MultiplayerManager.NewBarrier(barrierId, OnSetNetworkViewIDBarrier, null);
			else
				OnSetNetworkViewIDBarrier(null);
		}

		private void OnSetNetworkViewIDBarrier(System.Object data)
		{
			Network.SetSendingEnabled((int)MultiplayerManager.Group.Camera, true);
		}

		public void SerializeNetworkView(BinaryWriter writer)
		{
			byte data = 0;
			data	|= (byte)CurrentMode;
			data	<<= 1;
			data 	|= (byte)(IsSideCameraActive(eThrowLocation.ke_FirstBase) ? 1 : 0);
			data	<<= 1;
			data 	|= (byte)(IsSideCameraActive(eThrowLocation.ke_ThirdBase) ? 1 : 0);
			writer.Write(data); //8
		}

		public void DeserializeNetworkView(BinaryReader reader, int number)
		{
			DeserializeNetworkView(this, reader);
		}



		public static void FlushStreamData(BinaryReader reader)
		{
			DeserializeNetworkView(null, reader);
		}

		private static void DeserializeNetworkView(CameraManager cameraManager, BinaryReader reader)
		{
			byte data; //8

			data = reader.ReadByte();

			bool isThirdBaseSideActive 	= ((data & 0x01) != 0 ? true : false); data >>= 1;
			bool isFirstBaseSideActive 	= ((data & 0x01) != 0 ? true : false); data >>= 1;
			CameraMode cameraMode		= (CameraMode)(data & 0x07); data >>= 3;
			if (cameraManager != null)
			{
				if (cameraManager.CurrentMode != cameraMode)
					cameraManager.DoChangeMode(cameraMode);
				cameraManager.SetSideCameraActiveInternal(eThrowLocation.ke_FirstBase, isFirstBaseSideActive);
				cameraManager.SetSideCameraActiveInternal(eThrowLocation.ke_ThirdBase, isThirdBaseSideActive);
			}
		}

		public bool StateSyncRequired
		{
			get { return true; }
		}

		public eStateSyncedObjectType StateSyncedObjectType
		{
			get { return eStateSyncedObjectType.Camera; }
		}

		public int StateSyncedObjectNumber
		{
			get { return 0; }
		}

		public int StateSyncSkipPerUpdate
		{
			get { return 0; }
		}
		#endregion

		public void SendServerToClientRPC(string name, RPCMode mode, params object[] args)
		{
			if (MultiplayerManager.IsConnected && IsMultiplayer && !IsNetworkObserver)
				ManagerSingleton<RPCManager>.Instance.SendRPC(GetComponent<NetworkView>(), eRPCType.Camera, name, mode, args);
		}

		[RPC]
		void RPC_HUDView_UpdateRunnerTrackers(int palyerDataId)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
			{
				var runnerCollection = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.Runners;
				for (int i = 0; i < runnerCollection.Count; ++i)
				{
					if (runnerCollection[i].PlayerData.Id == palyerDataId)
					{
						UIScreenFactory.HUDMenuViewInstance.UpdateRunnerTrackers(runnerCollection[i]);
						break;
					}
				}
			}
		}

		[RPC]
		void RPC_HUDView_SetScorePanelState(int state) // HUDVariables.eScorePanelState state
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetScorePanelState((HUDVariables.eScorePanelState)state);
		}

		[RPC]
		void RPC_HUDView_ToggleFocusedHudElements(bool leftVisible, bool rightVisible)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.ToggleFocusedHudElements(leftVisible, rightVisible);
		}

		[RPC]
		void RPC_HUDView_SetBatterBallScore(int ballScore)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetBatterBallScore((UInt32)ballScore);
		}

		[RPC]
		void RPC_HUDView_SetBatterStrikeScore(int strikeScore)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetBatterStrikeScore((UInt32)strikeScore);
		}

		[RPC]
		void RPC_HUDView_SetTeamRunScore(int teamScore, bool isHomeTeam)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((UInt32)teamScore, isHomeTeam);
		}

		[RPC]
		void RPC_HUDView_SetUpdaterTeamRunScore(int teamScore, bool isHomeTeam, bool justHitHomeRun)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetUpdaterTeamRunScore((UInt32)teamScore, isHomeTeam, justHitHomeRun);
		}

		[RPC]
		void RPC_HUDView_SetUpdaterAllTeamRunScore()
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetUpdaterAllTeamRunScore();
		}

		[RPC]
		void RPC_HUDView_SetScorePanelVisibility(bool isVisible)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetScorePanelVisibility(isVisible);
		}

		[RPC]
		void RPC_HUDView_SetInningCount(int teamScore, bool isHomeTeam)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetInningCount((UInt32)teamScore, isHomeTeam);
		}

		[RPC]
		void RPC_HUDView_SetPitchSpeed(string speed, int speedMessage)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetPitchSpeed(speed, (LocalizedMessage)speedMessage);
		}

		[RPC]
		void RPC_HUDView_SetOutCount(int count)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetOutCount(count);
		}
		
		[RPC]
		void RPC_HUDView_SetScoreUpdaterVisibility(bool isVisible, bool justHitHomeRun)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetScoreUpdaterVisibility(isVisible, justHitHomeRun);
		}

		[RPC]
		void RPC_HUDView_SetGameEventMessage(string prefix, int gameEventMessage, int lineNum)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetGameEventMessage(prefix, (LocalizedMessage)gameEventMessage, (GameEventLine)lineNum);
		}

		[RPC]
		void RPC_HUDView_SetGameEventVisibility(bool isVisible, int lineNum, bool withAnimation)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetGameEventVisibility(isVisible, (GameEventLine)lineNum, withAnimation);
		}

		[RPC]
		void RPC_HUDView_SetOnlineGameEventMessage(int gameEventMessage, int teamSideTag)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventMessage((LocalizedMessage)gameEventMessage, (TeamSide)teamSideTag);
		}

		[RPC]
		void RPC_HUDView_SetOnlineGameEventVisibility(bool isVisible)
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetOnlineGameEventVisibility(isVisible);
		}

		[RPC]
		void RPC_HUDView_ResetFocusedFielder()
		{
			if (UIScreenFactory.HUDMenuViewInstance != null)
				UIScreenFactory.HUDMenuViewInstance.SetFocusedFielder(null);
		}
#region Debug
		[DebugMenuInspect("No name", "No Category")]
		private Boolean _isShowingBack = true;

		[DebugMenuInspect("No name", "No Category")]
		private eDefensePosition _currentPlayer = eDefensePosition.ke_None;

		[DebugMenuInvoke("Toggle foul lines")]
		private void Toggle()
		{
			FoulBallLinesRenderer foulRender = this._mainCameraComponent.gameObject.GetComponent<FoulBallLinesRenderer>();
			foulRender.enabled = !foulRender.enabled;
		}

		[DebugMenuInvoke("Move camera On players")]
		private void SetCameraOnNextPlayer()
		{
			_currentPlayer++;
			PlaceCameraOnPlayer();
		}

		private void PlaceCameraOnPlayer()
		{
			UnityEngine.Camera camera = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);

			if (_currentPlayer < eDefensePosition.ke_None + 10 && _currentPlayer > eDefensePosition.ke_None)
			{
				Vector3 position = ManagerSingleton<BallGameModel>.Instance.GetFielder(_currentPlayer).GetPosition();
				Vector3 forward = ManagerSingleton<BallGameModel>.Instance.GetFielder(_currentPlayer).GetTransform().forward;
				Vector3 rotation = ManagerSingleton<BallGameModel>.Instance.GetFielder(_currentPlayer).GetRotation().eulerAngles;
				if (_isShowingBack)
				{
					camera.GetComponent<MainCamera>().transform.position = new Vector3(position.x - 4 * forward.x, position.y + 4, position.z - 4 * forward.z);
					camera.GetComponent<MainCamera>().transform.rotation = Quaternion.Euler(rotation.x + 35, rotation.y, rotation.z);
				}
				else
				{
					if (_currentPlayer == eDefensePosition.ke_None + 1)
						camera.GetComponent<MainCamera>().transform.position = new Vector3(position.x + 2 * forward.x, position.y + 2, position.z + 2 * forward.z);
					else
						camera.GetComponent<MainCamera>().transform.position = new Vector3(position.x + 2 * forward.x, position.y + 1.5f, position.z + 2 * forward.z);
					camera.GetComponent<MainCamera>().transform.rotation = Quaternion.Euler(rotation.x + 5, rotation.y + 180, rotation.z);
				}
			}
			else
			{
				_currentPlayer = eDefensePosition.ke_None;
				ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Bat, 0);
			}
		}

		[DebugMenuInvoke("Switch view side of players")]
		private void switchPlayerSide()
		{
			_isShowingBack = !_isShowingBack;
			PlaceCameraOnPlayer();
		}

		private void SwitchFreeCam()
		{
			_isFreeCam = !_isFreeCam;
			UnityEngine.Camera mainCam = this._cameraList[this._mainCameraIndex];

			if (_isFreeCam)
			{
				UnityEngine.Camera cameraPrefab = GameObject.Instantiate(mainCam) as UnityEngine.Camera;
				cameraPrefab.gameObject.name = "FreeCamera";
				cameraPrefab.gameObject.AddComponent<FreeCamera>();
				GameObject.Destroy(cameraPrefab.gameObject.GetComponent<MainCamera>());
				GameObject.Destroy(cameraPrefab.gameObject.GetComponent<PanCamera>());
				GameObject.Destroy(cameraPrefab.gameObject.GetComponent<FieldingCameraTransitionHandler>());
				GameObject.Destroy(cameraPrefab.gameObject.GetComponent<NoDoubterCamera>());
				GameObject.Destroy(cameraPrefab.gameObject.GetComponent<PostNoDoubterCamera>());
				foreach (StaticAdjustableCamera staticCam in cameraPrefab.gameObject.GetComponents<StaticAdjustableCamera>())
				{
					GameObject.Destroy(staticCam);
				}
				GameObject.Destroy(cameraPrefab.gameObject.GetComponent<SnapCamera>());
				GameObject.Destroy(cameraPrefab.gameObject.GetComponent<HomeRunSequenceCamera>());

				cameraPrefab.depth = -1;
				_cameraList[_freeCameraIndex] = cameraPrefab;
			}
			else
			{
				UnityEngine.Camera freeCam = _cameraList[_freeCameraIndex];
				if (freeCam != null)
				{
					GameObject.Destroy(freeCam.gameObject);
				}
				_cameraList[_freeCameraIndex] = null;
			}

			mainCam.enabled = !_isFreeCam;
		}

		[DebugMenuInspect("No name", "No Category")]
		private Boolean _isFreeCam = false;

		[DebugMenuInvoke("FreeCam Mode")]
		private void FreeCamera()
		{
			SwitchFreeCam();
		}

		[DebugMenuInvoke("Pause/Resume")]
		private void PauseGameForCamera()
		{
			ManagerSingleton<SimulationManager>.Instance.SetPauseMenu(!ManagerSingleton<SimulationManager>.Instance.IsPaused);
		}
#endregion
	}
}
#endif
