using System.Collections.Generic;
using UnityEngine;
using static Game.Tests.Reflect;

namespace Game.Tests
{
	/// <summary>
	/// Builds the smallest state of a ball game that the on-field tests need: the managers the game
	/// code reaches through ManagerSingleton, on objects whose Awake never runs (their scene would
	/// set their serialized fields), and the field the ball flies over (bases, foul poles, wall).
	/// </summary>
	internal static class OnField
	{
		/// <summary>
		/// Home plate at the origin; the third base line runs along +x, the first base line along +z.
		/// </summary>
		public const float kBaseDistance = 27.43f;

		/// <summary>
		/// The wall stands this far from home plate, this high.
		/// </summary>
		public const float kWallDistance = 100f;
		public const float kWallHeight = 3f;

		/// <summary>
		/// A component on an inactive object, registered as the manager the game code asks for.
		/// </summary>
		public static T Manager<T>() where T : Component
		{
			T manager = Inactive<T>(typeof(T).Name);
			Set(null, "_instance", manager, typeof(ManagerSingleton<T>));
			return manager;
		}

		public static T Inactive<T>(string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		/// <summary>
		/// GlobalData with the settings it reads at start (no file on disk) and a new game setup.
		/// </summary>
		public static GameSetup GameSetup()
		{
			GlobalData globalData = Manager<GlobalData>();
			ConfigurationFileContainer container = Inactive<ConfigurationFileContainer>("Config");
			Set(container, "_config", new ConfigurationFile());
			Set(globalData, "_configFileContainer", container);
			GameSetup setup = new GameSetup();
			Set(globalData, "_gameSetup", setup);
			return setup;
		}

		/// <summary>
		/// The ball game model with its tuning assets, a score and a baseball.
		/// </summary>
		public static BallGameModel Model()
		{
			if (ManagerSingleton<GlobalData>.Instance == null)
			{
				GameSetup();
			}
			Manager<SimulationManager>();
			BallGameModel model = Manager<BallGameModel>();
			Set(model, "_ballPhysicsContext", ScriptableObject.CreateInstance<BallPhysicsContext>());
			Set(model, "_thrownBallPhysicsContext", ScriptableObject.CreateInstance<BallPhysicsContext>());
			Set(model, "_fielderConstants", ScriptableObject.CreateInstance<FielderConstants>());
			Set(model, "_extremeFoulDetector", Inactive<ExtremeFoulDetector>("ExtremeFoulDetector"));
			Set(model, "Score", new GameScore());
			Set(model, "Baseball", Inactive<Baseball>("Baseball"));
			return model;
		}

		/// <summary>
		/// The half inning the model is in, its outs and the score.
		/// </summary>
		public static void Situation(BallGameModel model, uint inning, InningSide side, int outs, int awayRuns, int homeRuns)
		{
			Set(model, "Inning", inning);
			Set(model, "InningSide", side);
			Set(model, "Outs", outs);
			model.Score.Reset();
			model.Score.AddRunsToInning(awayRuns, 0, TeamSide.Away, false);
			model.Score.AddRunsToInning(homeRuns, 0, TeamSide.Home, false);
		}

		/// <summary>
		/// The bases the foul lines run to, the foul poles where the lines meet the wall, and the
		/// wall: an arc around home plate from beyond the third base line to beyond the first base
		/// line, as the stadium's wall collider gives it (a mesh for its outline, boxes that rays
		/// hit on the Fence layer).
		/// </summary>
		public static void Field(BallGameModel model)
		{
			GameObject bases = new GameObject("New_Bases");
			float halfBase = FoulDetector.BaseHalfWidth;
			new GameObject("ThirdBase").transform.position = new Vector3(kBaseDistance, 0f, halfBase);
			GameObject.Find("ThirdBase").transform.parent = bases.transform;
			new GameObject("FirstBase").transform.position = new Vector3(halfBase, 0f, kBaseDistance);
			GameObject.Find("FirstBase").transform.parent = bases.transform;

			model.ThirdBaseColliderGameObject = Pole("ThirdBaseFoulPoleCollider", new Vector3(kWallDistance, 0f, 0f));
			model.FirstBaseColliderGameObject = Pole("FirstBaseFoulPoleCollider", new Vector3(0f, 0f, kWallDistance));
			Set(model, "_noDoubterCameraConstants", ScriptableObject.CreateInstance<SharedNoDoubterCameraConstants>());

			GameObject wall = new GameObject("Wall_Collider");
			List<Vector3> outline = new List<Vector3>();
			int fenceLayer = LayerMask.NameToLayer("Fence");
			for (int degrees = -10; degrees <= 100; degrees += 10)
			{
				Vector3 ground = Quaternion.Euler(0f, -degrees, 0f) * new Vector3(kWallDistance, 0f, 0f);
				outline.Add(ground);
				outline.Add(ground + Vector3.up * kWallHeight);
				if (degrees < 100)
				{
					Vector3 next = Quaternion.Euler(0f, -(degrees + 10), 0f) * new Vector3(kWallDistance, 0f, 0f);
					GameObject panel = new GameObject("WallPanel");
					panel.layer = fenceLayer;
					panel.transform.position = (ground + next) * 0.5f + Vector3.up * (kWallHeight * 0.5f);
					panel.transform.rotation = Quaternion.LookRotation(next - ground);
					BoxCollider box = panel.AddComponent<BoxCollider>();
					box.size = new Vector3(0.3f, kWallHeight, (next - ground).magnitude);
				}
			}
			Mesh mesh = new Mesh();
			mesh.vertices = outline.ToArray();
			wall.AddComponent<MeshCollider>().sharedMesh = mesh;
			FenceSimpleCollisionDetection detection = wall.AddComponent<FenceSimpleCollisionDetection>();
			detection.Init();
			model.fenceCollisionSystem = detection;
		}

		/// <summary>
		/// The trajectory Baseball.Hit builds for a ball struck at position with velocity (no spin
		/// offset).
		/// </summary>
		public static BaseballTrajectory Hit(Vector3 position, Vector3 velocity)
		{
			BallConstants constants = Constants(ManagerSingleton<BallGameModel>.Instance.Baseball);
			return new BaseballTrajectory(position, velocity, 0f, Physics.gravity.y, constants, true, false, null,
			                              constants.GetMaxCatchHeight(eCatchZoneType.Jump), false, Vector3.zero, false);
		}

		public static BallConstants Constants(Baseball ball)
		{
			if (ball.Constants == null)
			{
				Set(ball, "_constants", ScriptableObject.CreateInstance<BallConstants>());
			}
			return ball.Constants;
		}

		public static eFoulTrigger Foul(BaseballTrajectory trajectory)
		{
			Baseball ball = ManagerSingleton<BallGameModel>.Instance.Baseball;
			float time;
			bool nearPole;
			return FoulDetector.GetFoulTrigger(trajectory, 0.05f, Vector3.zero, trajectory.GetTangentialVelocity(0f),
			                                   trajectory.GetStartPosition(), ball.Constants, true, out time, out nearPole);
		}

		/// <summary>
		/// Two teams of nine with a designated hitter and one pitcher each, their lineups built by
		/// GameSetup.InitLineup from the player list, the starting pitchers on the mound, and the
		/// computer playing both sides. Player ids: side * 100 + batting slot, pitcher side * 100 + 20.
		/// </summary>
		public static void Teams(GameSetup setup)
		{
			SimulationDataManager data = Manager<SimulationDataManager>();
			RBIPlayerList players = ScriptableObject.CreateInstance<RBIPlayerList>();
			RBIPlayerStatsList stats = ScriptableObject.CreateInstance<RBIPlayerStatsList>();
			stats.Init();
			players.Init(stats);
			Set(data, "PlayerList", players);
			for (TeamSide side = TeamSide.Home; side < TeamSide.Count; side++)
			{
				List<RBITeam.LineupEntry> fielders = new List<RBITeam.LineupEntry>();
				for (int slot = 0; slot < 9; ++slot)
				{
					eRBITeamPosition position = eRBITeamPosition.Catcher + slot;
					players.AddPlayer(Player((int)side * 100 + slot, position, stats));
					fielders.Add(new RBITeam.LineupEntry((int)side * 100 + slot, slot, position));
				}
				PlayerData pitcher = Player((int)side * 100 + 20, eRBITeamPosition.StartingPitcher, stats);
				players.AddPlayer(pitcher);
				RBITeam.RosterData roster = new RBITeam.RosterData(fielders, new List<RBITeam.PitcherInfo> { new RBITeam.PitcherInfo(pitcher.Id, 0) }, null);
				if (side == TeamSide.Home)
				{
					setup.HomeTeamRosterData = roster;
				}
				else
				{
					setup.AwayTeamRosterData = roster;
				}
				setup.SetTeam(side, side == TeamSide.Home ? eTeam.Cleveland : eTeam.Chicago_C, eRosterType.Original, true, false);
				setup.SetUser(side, side == TeamSide.Home ? PlayingUser.Player1 : PlayingUser.Player2, new User(null, false, null, null, null));
			}
			setup.InitLineup();
			for (TeamSide side = TeamSide.Home; side < TeamSide.Count; side++)
			{
				setup.GetLineupCard(side).ReplacePitcher(players.GetPlayer((int)side * 100 + 20), setup.GetTeam(side));
			}
		}

		/// <summary>
		/// The four bases and an empty runner collection.
		/// </summary>
		public static void Bases(BallGameModel model)
		{
			Base[] bases = new Base[4];
			for (int i = 0; i < 4; ++i)
			{
				bases[i] = Inactive<Base>("Base" + i);
				bases[i].Type = (eThrowLocation)i;
			}
			Set(model, "Bases", bases);
			Set(model, "RunnerCollection", new RunnerCollection(ManagerSingleton<SimulationManager>.Instance));
		}

		/// <summary>
		/// An active runner standing on a base, not running, that a person controls.
		/// </summary>
		public static Runner RunnerOn(BallGameModel model, eBaseType baseType)
		{
			Runner runner = Inactive<Runner>("Runner" + baseType);
			Set(runner, "Bases", model.Bases);
			runner.CurrentBase = model.Bases[(int)baseType];
			runner.StartBase = runner.CurrentBase;
			Set(runner, "_targetBaseLocation", eThrowLocation.ke_None);
			Set(runner, "RunnerController", new RunnerController(runner, true));
			runner.ActiveState = Runner.eActiveState.Active;
			model.RunnerCollection.Runners.Add(runner);
			return runner;
		}

		/// <summary>
		/// Whether a pitch, not yet hit, is coming and lies within the given seconds of home plate
		/// (the origin) at its speed: the moment a timed swing starts. None between half innings,
		/// while the ball is disposed.
		/// </summary>
		public static bool PitchWithin(BallGameModel model, float seconds)
		{
			Baseball ball = model.Baseball;
			return ball != null && model.WasBallPitched && !model.WasBallHit && Vector3.Dot(ball.GetPosition(), ball.PitchVelocity) < 0f && ball.GetPosition().magnitude <= ball.PitchVelocity.magnitude * seconds;
		}

		/// <summary>
		/// A main user (at the default computer difficulty) and the difficulty tuning with its
		/// defaults for the computer side.
		/// </summary>
		public static void Difficulty(BallGameModel model)
		{
			Session session = (Session)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(Session));
			Set(session, "MainUser", new User(null, false, null, null, null));
			Set(ManagerSingleton<GlobalData>.Instance, "_session", session);
			DifficultyData data = new DifficultyData();
			Set(data, "_aiDifficulty", session.MainUser.Options.CpuDifficulty);
			Set(data, "_teamControlType", eTeamControl.AI);
			Set(data, "_throwDecisionInfo", new ThrowDecisionInfo());
			DifficultyConstants constants = ScriptableObject.CreateInstance<DifficultyConstants>();
			Set(constants, "_difficultyDataList", new List<DifficultyData> { data });
			Set(model, "_difficultyConstants", constants);
		}

		/// <summary>
		/// The camera manager with its main camera on a fixed view.
		/// </summary>
		public static void Cameras()
		{
			MainCamera mainCamera = Inactive<MainCamera>("MainCamera");
			Set(mainCamera, "_currentModeData", Inactive<StaticCameraModeData>("StaticView"));
			Set(Manager<CameraManager>(), "_mainCameraComponent", mainCamera);
		}

		/// <summary>
		/// The delay left before a delayed callback of a ball game state fires.
		/// </summary>
		public static float Delay(object state, string callback)
		{
			return Get<float>(Get<object>(state, callback), "_delay");
		}

		private static PlayerData Player(int id, eRBITeamPosition position, RBIPlayerStatsList stats)
		{
			stats.AddBattingStats(NoStats(new BattingStats(), id));
			stats.AddFieldingStats(NoStats(new FieldingStats(), id));
			stats.AddPitchingStats(NoStats(new PitchingStats(), id));
			return new PlayerData(id, "First" + id, "Last" + id, "P" + id, default(eSkinTone), 0, 0, 0, 0, position, "", "", "",
			                      default(eFacialHairType), default(eMustache), default(eHairType), default(eHairColor), default(eBattingStance),
			                      default(eBattingHeight), default(ePitchingWindup), default(ePitchingArmSlot), false,
			                      eHandedness.Right, eHandedness.Right, id % 100, eTeam.None, null);
		}

		/// <summary>
		/// Stats of a player of that id, as a stats file with no values gives them.
		/// </summary>
		private static T NoStats<T>(T stats, int id) where T : BaseStats
		{
			stats.Id = id;
			Set(stats, "_statsList", new List<StatPair>());
			Set(stats, "_statsList_PreviousYear", new List<StatPair>());
			return stats;
		}

		private static GameObject Pole(string name, Vector3 position)
		{
			GameObject pole = new GameObject(name);
			pole.transform.position = position;
			CapsuleCollider capsule = pole.AddComponent<CapsuleCollider>();
			capsule.radius = 0.3f;
			capsule.height = 20f;
			return pole;
		}
	}
}
