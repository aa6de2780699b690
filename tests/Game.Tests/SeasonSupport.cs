using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Game;
using GameFramework;
using GameFramework.Profile;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
	/// <summary>
	/// Brings up what the season, simulation and save code runs on, from the shipped data: the
	/// Bootstrap scene's GlobalData, the persistent SimulationDataManager and PitchCalculator, a main
	/// user, and persistentDataPath in a temporary folder.
	/// </summary>
	internal static class SeasonSupport
	{
		public static string AssetsPath
		{
			get
			{
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				{
					if (Directory.Exists(Path.Combine(d.FullName, "Assets")) && Directory.Exists(Path.Combine(d.FullName, "src")))
						return Path.Combine(d.FullName, "Assets");
				}
				throw new DirectoryNotFoundException("Assets");
			}
		}

		private static string s_Folder;

		/// <summary>Starts a fresh engine with the game's managers; returns the persistent folder.</summary>
		public static string Start(int seed = 1)
		{
			PlayerRun.Forget();
			Resources.AssetsRoot = AssetsPath;
			string folder = s_Folder = Path.Combine(Path.GetTempPath(), "season-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Application.SetPersistentDataPath(folder);
			Application.SetStreamingAssetsPath("file://" + Path.Combine(AssetsPath, "StreamingAssets"));
			UnityEngine.Random.InitState(seed);

			// The boot's bundles (InitialLoadingComponent): the persistent data, then the team infos.
			new GameObject("ResourceStreamer").AddComponent<ResourceStreamer>();
			int loaded = 0;
			foreach (string bundle in new[] { "PersistentAssets/PersistentAssets.unity3d", "TeamAssets/OriginalTeams/OriginalTeamInfo.unity3d" })
				ResourceStreamer.Instance.RequestAssetBundle(new GameFramework.Bundle.BundlePath(bundle), (path, result) => loaded++);
			for (int i = 0; i < 1000 && loaded < 2; i++)
				EngineLoop.Step(0.02f);

			SceneRoot(Path.Combine("Scenes", "Bootstrap", "GlobalData.json"));
			Object.Instantiate(Resources.Load<GameObject>("Persistent/SimulationDataManager"));
			Object.Instantiate(Resources.Load<GameObject>("Persistent/PitchCalculator"));
			// The game model the simulation and the options read (its sync view needs the
			// multiplayer manager, left unstarted: offline).
			Make(kMultiplayerManager);
			GameObject model = Make(kBallGameModel);
			Reflect.Set(model.GetComponent<BallGameModel>(), "_difficultyContext", ScriptableObject.CreateInstance<DifficultyContext>());
			EngineLoop.Step(0.02f);

			// The session's main user, as Session.RetrieveProfileSaveData adds it (without files).
			IProfile profile = new BaseProfile("Player", Device.UnityInputDevice1, false, true);
			Reflect.Call(GlobalData.Instance.Session, "AddUser", profile, true, null, null, null);
			SimulationDataManager.Instance.InitRosters();
			return folder;
		}

		private const string kMultiplayerManager = @"{""name"":""MultiplayerManager"",""components"":[{""type"":""UnityEngine.NetworkView""},
			{""type"":""MultiplayerManager"",""enabled"":false,""fields"":{""_stateSyncNetworkView"":{""ref"":""StateSync"",""component"":""Game.StateSyncNetworkView""},
			""_inputSyncNetworkView"":{""ref"":""InputSync"",""component"":""Game.StateSyncNetworkView""}}}],
			""children"":[{""name"":""StateSync"",""components"":[{""type"":""UnityEngine.NetworkView""},{""type"":""Game.StateSyncNetworkView"",""fields"":{""_networkView"":{""ref"":""StateSync"",""component"":""UnityEngine.NetworkView""}}}]},
			{""name"":""InputSync"",""components"":[{""type"":""UnityEngine.NetworkView""},{""type"":""Game.StateSyncNetworkView"",""fields"":{""_networkView"":{""ref"":""InputSync"",""component"":""UnityEngine.NetworkView""}}}]}]}";

		private const string kBallGameModel = @"{""name"":""BallGameModel"",""components"":[{""type"":""UnityEngine.NetworkView""},{""type"":""Game.BallGameModel"",""enabled"":false}]}";

		/// <summary>Makes a live object from a prefab in the engine stand-in's JSON form.</summary>
		public static GameObject Make(string json)
		{
			AssetBundle bundle = AssetBundle.LoadFromMemory(Encoding.UTF8.GetBytes("{\"assets\":{\"root\":" + json + "}}"));
			GameObject root = Object.Instantiate(bundle.LoadAsset<GameObject>("root"));
			bundle.Unload(false);
			return root;
		}

		/// <summary>Leaves nothing behind for the next test: what a new process would not have
		/// (the session's static subscriptions included) and the temporary folder.</summary>
		public static void Stop()
		{
			PlayerRun.Forget();
			if (s_Folder != null && Directory.Exists(s_Folder))
				Directory.Delete(s_Folder, true);
			s_Folder = null;
		}

		/// <summary>Makes a root object of a scene folder (Assets/Scenes/...) as a live object.</summary>
		public static GameObject SceneRoot(string relativePath)
		{
			return Make(File.ReadAllText(Path.Combine(AssetsPath, relativePath)));
		}

		/// <summary>Runs a coroutine of the game on the SimulationDataManager until it ends; an
		/// exception it throws (which the engine only logs) fails the test.</summary>
		public static void Run(IEnumerator routine, int maxFrames = 20000)
		{
			bool done = false;
			string error = null;
			Action<string, string> watch = (type, text) => { if (type == "Exception" && error == null) error = text; };
			Debug.LogWritten += watch;
			try
			{
				SimulationDataManager.Instance.StartCoroutine(Wrap(routine, () => done = true));
				for (int i = 0; i < maxFrames && !done && error == null; i++)
					EngineLoop.Step(0.02f);
			}
			finally
			{
				Debug.LogWritten -= watch;
			}
			if (error != null)
				throw new InvalidOperationException(error);
			if (!done)
				throw new TimeoutException("coroutine did not end");
		}

		private static IEnumerator Wrap(IEnumerator routine, Action onDone)
		{
			yield return SimulationDataManager.Instance.StartCoroutine(routine);
			onDone();
		}

		/// <summary>The standings up to the user's next game: every team's wins plus losses are the
		/// games it was scheduled to have played by then (the AI games of that day included, the
		/// user's next game left out), and the league's wins equal its losses.</summary>
		public static void CheckStandings(Season season)
		{
			eTeam user = season.ChosenUserTeam;
			GameSchedule next = season.NextGame;
			List<GameSchedule> league = SimulationDataManager.Instance.CYVERASchedule.GetLeagueSchedule(season.SeasonType);
			int wins = 0, losses = 0;
			foreach (eLeague l in new[] { eLeague.American, eLeague.National })
			{
				foreach (StandingsEntry entry in season.GenerateStandings(l).SelectMany(division => division))
				{
					int scheduled = league.Count(g => !g.IsAllStarGame && (g.HomeTeam == entry.Team || g.AwayTeam == entry.Team)
						&& (g.HomeTeam == user || g.AwayTeam == user ? g.Date < next.Date : g.Date.DayOfYear <= next.Date.DayOfYear));
					Assert.Equal(scheduled, entry.Record.Wins + entry.Record.Losses);
					wins += entry.Record.Wins;
					losses += entry.Record.Losses;
				}
			}
			Assert.Equal(wins, losses);
		}

		public static GlobalData Global { get { return GlobalData.Instance; } }
		public static SaveGame.GameProgress Progress { get { return GlobalData.Instance.Session.MainUser.GameProgress; } }
	}
}
