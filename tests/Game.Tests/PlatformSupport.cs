using System.Collections.Generic;
using Game;
using GameFramework;
using GameFramework.debug;
using UnityEngine;
using static Game.Tests.Reflect;

namespace Game.Tests
{
	/// <summary>
	/// Puts together what the platform tests need, as the scene would give it: the managers with
	/// their serialized fields, the main user and the game setup of a game in progress.
	/// </summary>
	internal static class Platform
	{
		/// <summary>
		/// GlobalData with the settings it reads at start (the embedded ones, no file on disk), after
		/// its Start has built the session and the game setup.
		/// </summary>
		public static GlobalData Globals(bool debugMenu = false)
		{
			if (debugMenu)
			{
				new GameObject("DebugMenu").AddComponent<DebugMenu>();
			}
			GameObject go = new GameObject("GlobalData");
			go.SetActive(false);
			GlobalData globalData = go.AddComponent<GlobalData>();
			ConfigurationFileContainer container = go.AddComponent<ConfigurationFileContainer>();
			container.EmbeddedConfigFile = ScriptableObject.CreateInstance<EmbeddedConfigFile>();
			container.EmbeddedConfigFile.Config = new ConfigurationFile { useDebug = debugMenu };
			Set(globalData, "_configFileContainer", container);
			go.SetActive(true);
			EngineLoop.Step(0.02f);
			return globalData;
		}

		/// <summary>
		/// The manager of online play as its scene object holds it: its network view, the state and
		/// input sync views, the prefab it instantiates for a guest, and the RPC manager beside it.
		/// </summary>
		public static MultiplayerManager Multiplayer()
		{
			GameObject rpc = new GameObject("RPCManager");
			rpc.AddComponent<RPCManager>().Enabled = true;

			GameObject nv = new GameObject("MultiplayerManagerNV");
			nv.AddComponent<NetworkView>();
			MultiplayerManagerNV nvPrefab = nv.AddComponent<MultiplayerManagerNV>();

			GameObject go = new GameObject("MultiplayerManager");
			go.SetActive(false);
			go.AddComponent<NetworkView>();
			MultiplayerManager manager = go.AddComponent<MultiplayerManager>();
			Set(manager, "_stateSyncNetworkView", SyncView("StateSync"));
			Set(manager, "_inputSyncNetworkView", SyncView("InputSync"));
			Set(manager, "_multiplayerManagerNVPrefab", nvPrefab);
			go.SetActive(true);
			EngineLoop.Step(0.02f);
			return manager;
		}

		private static StateSyncNetworkView SyncView(string name)
		{
			GameObject go = new GameObject(name);
			StateSyncNetworkView view = go.AddComponent<StateSyncNetworkView>();
			Set(view, "_networkView", go.AddComponent<NetworkView>());
			return view;
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(0.02f);
			}
		}

		/// <summary>
		/// An exhibition game against the AI: the main user bats first (away), on empty lineups, with
		/// the model in the top of the first inning and the achievements of the given XML loaded as
		/// the initial loading does.
		/// </summary>
		public static BallGameModel Exhibition(string achievementsXml, int achievementCount)
		{
			GlobalData globalData = Globals();
			Set(globalData, "_achievementsNumber", achievementCount);
			GameObject go = new GameObject("Achievement");
			go.SetActive(false);
			Set(null, "_instance", go.AddComponent<Achievement>(), typeof(ManagerSingleton<Achievement>));
			Achievement.Instance.AchievementFile = new TextAsset(achievementsXml);
			globalData.LoadAchievementList();

			Session session = globalData.Session;
			User main = new User(new GameFramework.Profile.Profile("Player", Device.UnityInputDevice1, false, true), true, null, null, null);
			Set(session, "MainUser", main);
			GameSetup setup = globalData.GameSetup;
			setup.GameMode = eGameMode.Exhibition;
			setup.SetUser(TeamSide.Away, PlayingUser.Player1, main);
			setup.SetUser(TeamSide.Home, PlayingUser.Player2, session.FindUser(Device.Ai));
			setup.HomeTeamRosterData = EmptyRoster();
			setup.AwayTeamRosterData = EmptyRoster();
			setup.InitLineup();

			GameObject model = new GameObject("BallGameModel");
			model.SetActive(false);
			BallGameModel ballGameModel = model.AddComponent<BallGameModel>();
			Set(null, "_instance", ballGameModel, typeof(ManagerSingleton<BallGameModel>));
			return ballGameModel;
		}

		private static RBITeam.RosterData EmptyRoster()
		{
			List<RBITeam.LineupEntry> fielders = new List<RBITeam.LineupEntry>();
			for (int i = 0; i < 9; i++)
			{
				fielders.Add(new RBITeam.LineupEntry(-1, i, (eRBITeamPosition)i));
			}
			return new RBITeam.RosterData(fielders, new List<RBITeam.PitcherInfo>(), null);
		}

		public static LineupCard.BatterEntry Batter(int id)
		{
			return new LineupCard.BatterEntry(new PlayerData(id, "First", "Last", "Batter", default(eSkinTone), 0, 0, 0, 0,
				default(eRBITeamPosition), "", "", "", default(eFacialHairType), default(eMustache), default(eHairType),
				default(eHairColor), default(eBattingStance), default(eBattingHeight), default(ePitchingWindup),
				default(ePitchingArmSlot), false, default(eHandedness), default(eHandedness), id, default(eTeam), null));
		}
	}
}
