/*
 * Drives the loading screen, choosing which of three layouts to show. LoadingView picks the layout
 * in SetPanel each time the screen is shown: an init panel, a logo with rotating tips, or a
 * controller diagram. LoadingVariables holds the scene references that SetPanel toggles, and owns
 * the tip rotation that its Update advances once ShowTips has been called. Tip order and the
 * "already shown" controller flags are static, so they carry over from one loading screen to the
 * next for as long as the process runs. ResolveAssets must run before Show, because every panel
 * call goes through _menuVariables.
 */
using UnityEngine;

namespace Game {
	public class LoadingVariables : MonoBehaviour {
		/// <summary>
		/// Tips are numbered 0 to kNumTips - 1, and each number forms a localization key suffix.
		/// </summary>
		private const int kNumTips = 22;
		private float _nextActionTime;
		private bool _showTips;

		/// <summary>
		/// Static, so the shuffled order and position survive between LoadingVariables instances,
		/// and a new loading screen continues the same sequence.
		/// </summary>
		private static int[] _tips = new int[kNumTips];
		/// <summary>
		/// Tip numbers listed here are never displayed; SetNextTipsText steps past them.
		/// </summary>
		private static int[] _mobileExclusionTips = new[] {10, 18, 19, 21};
		/// <summary>
		/// Starting at kNumTips puts the cursor past the end, so the first SetNextTipsText call
		/// shuffles before it reads anything.
		/// </summary>
		private static int _currIndex = kNumTips;

		[SerializeField]
		public float TipsRotationTime;

		[SerializeField]
		public GameObject InitPanel;

		[SerializeField]
		public GameObject LogoPanel;

		[SerializeField]
		public GameObject ControllerTipPanel;

		[SerializeField]
		public GameObject TipPanel;

		[SerializeField]
		public GameObject BaserunningControlsPC;

		[SerializeField]
		public GameObject BattingControlsPC;

		[SerializeField]
		public GameObject FieldingControlsPC;

		[SerializeField]
		public GameObject FieldingControlsModernPC;

		[SerializeField]
		public GameObject PitchingControlsPC;

		[SerializeField]
		public GameObject PitchingControlsModernPC;

		[SerializeField]
		public GameObject BaserunningControlsPS4;

		[SerializeField]
		public GameObject BattingControlsPS4;

		[SerializeField]
		public GameObject FieldingControlsPS4;

		[SerializeField]
		public GameObject FieldingControlsModernPS4;

		[SerializeField]
		public GameObject PitchingControlsPS4;

		[SerializeField]
		public GameObject PitchingControlsModernPS4;

		[SerializeField]
		public GameObject BaserunningControlsXboxOne;

		[SerializeField]
		public GameObject BattingControlsXboxOne;

		[SerializeField]
		public GameObject FieldingControlsXboxOne;

		[SerializeField]
		public GameObject FieldingControlsModernXboxOne;

		[SerializeField]
		public GameObject PitchingControlsXboxOne;

		[SerializeField]
		public GameObject PitchingControlsModernXboxOne;

		[SerializeField]
		public UILabel TipsTextTitle;

		[SerializeField]
		public UILabel TipsText;

		// TIPS Methods -----------
		public void ShowTips() {
			// _nextActionTime is set to now, so Update shows the first tip on the next frame where
			// Time.time has moved past it.
			TipPanel.SetActive(true);
			_showTips = true;
			_nextActionTime = Time.time;
		}

		private string GetLocalizedTipsTitle(int index) {
			// For example, tip 5 resolves the key "LoadingScreenTipHead5"; the body uses the
			// matching "LoadingScreenTipBody" key.
			return Localization.Get("LoadingScreenTipHead" + index);
		}

		private string GetLocalizedTipsBody(int index) {
			return Localization.Get("LoadingScreenTipBody" + index);
		}

		private void SetNextTipsText() {

			// Reshuffles when the cursor has passed the last entry, so every tip is shown once per
			// cycle before any repeats.
			if (_currIndex >= _tips.Length) {
				RandomizeTips();
			}

			// Skips excluded tip numbers, reshuffling again if skipping runs off the end.
			while(System.Array.IndexOf(_mobileExclusionTips, _tips[_currIndex]) > -1)
			{
				_currIndex++;
				if (_currIndex >= _tips.Length) {
					RandomizeTips();
				}
			}

			TipsTextTitle.text = GetLocalizedTipsTitle(_tips [_currIndex]).ToUpper();
			TipsText.text = GetLocalizedTipsBody(_tips [_currIndex]);

			// Advanced after display, so _currIndex always points at the next candidate.
			_currIndex++;
		}

		private void RandomizeTips() {
			// Fills the array with 0..21 and then performs a Fisher–Yates shuffle; Random.Range
			// with int arguments excludes the upper bound, so each slot swaps with itself or a
			// later slot.
			_tips = new int[kNumTips];
			_currIndex = 0;

			for (int i = 0; i < _tips.Length; ++i) {
				_tips [i] = i;
			}

			for (int i = 0; i < _tips.Length; ++i) {
				int tmp = _tips[i];
				int randomIndex = Random.Range(i,_tips.Length);
				_tips [i] = _tips [randomIndex];
				_tips [randomIndex] = tmp;
			}
		}

		protected void Update() {
			if (_showTips && Time.time > _nextActionTime) {
				// Adding to the previous deadline, rather than to Time.time, keeps tips on a fixed
				// cadence of TipsRotationTime seconds even when frames arrive late.
				_nextActionTime += TipsRotationTime;
				SetNextTipsText ();
			}
		}

		private void Awake() {
		}
	}

	public class LoadingView : UIScreenView {
		/// <summary>
		/// Random.value lies in [0, 1), so with no first-time condition, about half of the eLoading
		/// screens show a controller diagram.
		/// </summary>
		private static readonly float kAltLoadScreenChance = 0.5f;
		/// <summary>
		/// These flags become true once the matching side's controls have been shown, and they stay
		/// true for the rest of the process.
		/// </summary>
		private static bool _userFirstTimeHome = false;
		private static bool _userFirstTimeAway = false;
		protected LoadingVariables _menuVariables;

		public LoadingView(UIScreenID uiScreenId, Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) { }

		public override void Show() {

			// SetPanel runs last, after the base show and entry hooks, and relies on ResolveAssets
			// having already filled _menuVariables.
			base.Show();

			SetCommonBackgroundVisibility(false); 

			this.OnEntered();

			SetPanel ();
		}

		public override void Hide() {
			this.OnLeft();

			base.Hide();
		}

		protected override void ResolveAssets() {
			// Every panel call in this class goes through this reference; if uiObject has no
			// LoadingVariables, those calls fail.
			_menuVariables = uiObject.GetComponent<LoadingVariables>();
		}

		protected void SetPanel() {
			// Every panel is turned off first, so exactly one layout from the branches below stays
			// visible.
			ResetPanels();


			if (screenId == UIScreenID.eLoading) {
				GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

				// A side counts as first time only when the main user plays it and its flag has
				// not yet been set.
				bool awayPlayerFirstTime = (!_userFirstTimeAway && gameSetup.GetUser(TeamSide.Away).IsMainUser);
				bool homePlayerFirstTime = (!_userFirstTimeHome && gameSetup.GetUser(TeamSide.Home).IsMainUser);
				bool randomControls = (Random.value < kAltLoadScreenChance);

				if (awayPlayerFirstTime || homePlayerFirstTime || randomControls) {
					_menuVariables.ControllerTipPanel.SetActive(true);

					Controls controlToShow = Controls.eBatting;

					// Home takes priority: if the main user is on both sides, pitching is shown
					// first and the away flag waits for a later load.
					if (homePlayerFirstTime) {
						controlToShow = Controls.ePitching;
						_userFirstTimeHome = true;
					}
					else if (awayPlayerFirstTime) {
						controlToShow = Controls.eBatting;
						_userFirstTimeAway = true;
					}
					else {
						// Int Random.Range excludes Count, giving 0..3, one of the four real
						// Controls values.
						controlToShow = (Controls)Random.Range(0, (int)Controls.Count);
					}

					// Any scheme other than Classic selects the Modern pitching and fielding
					// diagrams.
					eFielderControlScheme fieldingScheme = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FieldingControlScheme;

					// Only the PC diagrams are activated here; the PS4 and Xbox One panels are
					// only ever cleared by ResetPanels.
					switch (controlToShow) {
						case Controls.eBatting:
							_menuVariables.BattingControlsPC.SetActive(true);
							break;
						case Controls.ePitching:
							if (fieldingScheme == eFielderControlScheme.Classic)
								_menuVariables.PitchingControlsPC.SetActive(true);
							else
								_menuVariables.PitchingControlsModernPC.SetActive(true);
							break;
						case Controls.eBaserunning:
							_menuVariables.BaserunningControlsPC.SetActive(true);
							break;
						case Controls.eFielding:
							if(fieldingScheme == eFielderControlScheme.Classic)
								_menuVariables.FieldingControlsPC.SetActive(true);
							else
								_menuVariables.FieldingControlsModernPC.SetActive(true);
							break;
					}
				} else {
					_menuVariables.LogoPanel.SetActive(true);
					_menuVariables.ShowTips();
				}
			}
			else if (screenId == UIScreenID.eLoadingMenus) {				
				// The menus loading screen always shows the logo with rotating tips, with no
				// controller diagram.
				_menuVariables.LogoPanel.SetActive(true);
				_menuVariables.ShowTips ();
			}
			else if (screenId == UIScreenID.eInitialLoading) {				
				_menuVariables.InitPanel.SetActive(true);
			}
		}

		protected void ResetPanels() {
			_menuVariables.InitPanel.SetActive(false);
			_menuVariables.LogoPanel.SetActive(false);

			_menuVariables.ControllerTipPanel.SetActive(false);
			_menuVariables.TipPanel.SetActive(false);

			// Hide all Controls Panels
			_menuVariables.BaserunningControlsPC.SetActive(false);
			_menuVariables.BattingControlsPC.SetActive(false);
			_menuVariables.FieldingControlsPC.SetActive(false);
			_menuVariables.FieldingControlsModernPC.SetActive(false);
			_menuVariables.PitchingControlsPC.SetActive(false);
			_menuVariables.PitchingControlsModernPC.SetActive(false);
			_menuVariables.BaserunningControlsPS4.SetActive(false);
			_menuVariables.BattingControlsPS4.SetActive(false);
			_menuVariables.FieldingControlsPS4.SetActive(false);
			_menuVariables.FieldingControlsModernPS4.SetActive(false);
			_menuVariables.PitchingControlsPS4.SetActive(false);
			_menuVariables.PitchingControlsModernPS4.SetActive(false);
			_menuVariables.BaserunningControlsXboxOne.SetActive(false);
			_menuVariables.BattingControlsXboxOne.SetActive(false);
			_menuVariables.FieldingControlsXboxOne.SetActive(false);
			_menuVariables.FieldingControlsModernXboxOne.SetActive(false);
			_menuVariables.PitchingControlsXboxOne.SetActive(false);
			_menuVariables.PitchingControlsModernXboxOne.SetActive(false);
		}
		public override void Destroy() {
			// Cleanup textures in the Loading prefab because they aren't handled quite like the other prefabs.
			if (_menuVariables != null) {				
				UITexture[] textures = _menuVariables.InitPanel.GetComponentsInChildren<UITexture>();
				foreach (UITexture texture in textures) {
					// Each texture under InitPanel is unloaded and its reference dropped before
					// the forced collection.
					Resources.UnloadAsset(texture.mainTexture);
					texture.mainTexture = null;
				}
				_menuVariables = null;
				System.GC.Collect();
			}

			base.Destroy();
		}

		void SetGamerTag(object obj) {
			string tag = MenuComponent.GetMainUserName();
			Texture2D icon = null;

			if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Friendly) {
				// In Friendly games, the host labels itself Player1 and the other peer labels
				// itself Player2.
				PlayingUser thisUser = MultiplayerManager.IsHost ? PlayingUser.Player1 : PlayingUser.Player2;
				SetPlayerGamerTag (thisUser, tag, icon);
				if (MultiplayerManager.IsConnected) {
					// Sends the local slot index and name to the other peers, but only when
					// connected.
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC ("RPC_Loading_SetOpponentGamerTag", RPCMode.Others, new object[] { (int)thisUser, tag });
				}
			} else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked) {
				SetPlayerGamerTag (PlayingUser.Player1, tag, icon);
				if (MultiplayerManager.IsConnected) {
					// In Ranked games the local user is shown as Player1, while peers are told the
					// name belongs to Player2.
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC ("RPC_Loading_SetOpponentGamerTag", RPCMode.Others, new object[] { (int)PlayingUser.Player2, tag });
				}
			}
		}

		public void SetPlayerGamerTag(PlayingUser playingUser, string name, Texture2D icon ) {

		}

		private enum Controls {
			eBatting = 0,
			ePitching = 1,
			eBaserunning = 2,
			eFielding = 3,
			Count = 4
		}
	}
}
