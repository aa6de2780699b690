using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Starts of the start program (Program.Run) as a user gives them, on a data folder of the
	/// test's own that the starts share: each takes typed lines and gives back what the program
	/// printed; the game and its screen stay as the start left them for the test to read. Before
	/// each start and on Dispose, what a start leaves in this process is forgotten (Forget).
	/// </summary>
	internal sealed class PlayerRun : IDisposable
	{
		private readonly string[] _arguments;

		/// <param name="arguments">The program's arguments besides --data-path, for every start.</param>
		public PlayerRun(params string[] arguments)
		{
			DataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
			_arguments = new[] { "--data-path", DataPath }.Concat(arguments).ToArray();
		}

		/// <summary>Typed lines from the start into an exhibition of the default teams (PageDown on the team choice), its first pitch to come.</summary>
		public const string ToTheFirstPitch = "Return\nwait 100\nReturn\ntap Play\ntap Exhibition\nPageDown\nReturn\nwait 30\nReturn\nwait 100";

		/// <summary>The game's writable folder (persistentDataPath).</summary>
		public string DataPath { get; }

		/// <summary>What the game logged (Debug, on the console) in the last start.</summary>
		public string GameLog { get; private set; }

		/// <summary>The screen as the last start left it.</summary>
		public GameScreen Screen => new GameScreen();

		/// <summary>
		/// One start of the program, which must end with code 0, given typed lines (a string may hold
		/// several, on lines of their own; a Func&lt;string&gt; gives its line when the program reads
		/// it) and steps of the test (Actions) to run between them; the program's output, its lines
		/// ended by \n.
		/// </summary>
		public string Run(params object[] lines)
		{
			Forget();
			StringWriter output = new StringWriter(), gameLog = new StringWriter();
			TextWriter console = Console.Out;
			Console.SetOut(gameLog);
			int code;
			try
			{
				code = Program.Run(_arguments, new Lines(new object[] { (Action)Seed }.Concat(lines).ToArray()), output);
			}
			finally
			{
				Console.SetOut(console);
				GameLog = gameLog.ToString();
			}
			string log = output.ToString().Replace("\r\n", "\n");
			Assert.True(code == 0, log);
			return log;
		}

		/// <summary>
		/// The game seeds its generator from the clock's milliseconds when the simulation manager
		/// wakes; before the first typed line, a start takes the same seed each time, so that a
		/// game's plays are the same from run to run.
		/// </summary>
		private static void Seed()
		{
			if (!ManagerSingleton<SimulationManager>.IsValid()) return;
			Reflect.Set(ManagerSingleton<SimulationManager>.Instance, "_seed", 1);
			Reflect.Set(ManagerSingleton<SimulationManager>.Instance, "RandomGenerator", new SimulationRandom(1));
		}

		/// <summary>Runs a test with the game's settings file (read from the working folder) switching the debug menu on.</summary>
		public static void WithDebugMenu(Action test)
		{
			string config = Path.GetFullPath("rbi_config.xml");
			string previous = File.Exists(config) ? File.ReadAllText(config) : null;
			try
			{
				File.WriteAllText(config, "<ConfigurationFile><useDebug>true</useDebug></ConfigurationFile>");
				test();
			}
			finally
			{
				if (previous != null) File.WriteAllText(config, previous);
				else File.Delete(config);
			}
		}

		public void Dispose()
		{
			Forget();
			if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
		}

		/// <summary>
		/// What a new process starts with: no engine objects, scenes or assets root, the device's
		/// language English and no network, no static subscription of the game's session, no instance of the game's
		/// singletons (some managers hide the base class's OnDestroy, and the services are plain
		/// objects, so destroying the objects leaves them set), and none of the statics a process
		/// makes once: the screen manager (it keeps the focus controller of the first UI root it
		/// met), the input automation, the input tables (whose first build makes the input feeder),
		/// the platform services, the online state and the subscribers of the roster results and of
		/// the multiplayer popups (contexts a start left entered stay subscribed).
		/// </summary>
		public static void Forget()
		{
			if (GlobalData.IsValid() && GlobalData.Instance.Session != null) GlobalData.Instance.Session.Dispose();
			EngineLoop.Reset();
			SceneManager.Reset();
			Resources.AssetsRoot = null;
			Application.SetSystemLanguage(SystemLanguage.English);
			Application.SetInternetReachability(NetworkReachability.NotReachable);
			foreach (FieldInfo instance in s_Instances)
			{
				instance.SetValue(null, null);
			}
			Reflect.Set(null, "instance", null, typeof(UIScreenViewMgr));
			Reflect.Set(null, "s_instance", null, typeof(AutomationManager));
			Reflect.Set(null, "_inputs", null, typeof(InputUtils));
			Reflect.Set(null, "_sInstance", null, typeof(GamePlatformServicesManager));
			Reflect.Set(null, "IsOnlineGame", false, typeof(MultiplayerManager));
			Reflect.Set(null, "IsConnected", false, typeof(MultiplayerManager));
			Reflect.Set(null, "HostConnection", null, typeof(MultiplayerManager));
			Reflect.Set(null, "OnDisplayPopup", (Action<PopupTransitionMap.ePopupTransition, GameFramework.Device, bool, bool>)((a, b, c, d) => { }), typeof(MultiplayerManager));
			Reflect.Set(null, "OnResult", (RosterUpdateTask.OnRosterResultHandler)delegate { }, typeof(RosterUpdateTask));
		}

		/// <summary>The Instance fields of the game's singletons (scene managers, services, plain singletons).</summary>
		private static readonly List<FieldInfo> s_Instances = typeof(BootManager).Assembly.GetTypes()
			.Select(type => Singleton(type.BaseType)).Where(b => b != null).Distinct()
			.Select(b => b.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)).ToList();

		private static Type Singleton(Type type)
		{
			for (; type != null; type = type.BaseType)
			{
				if (type.IsGenericType && !type.ContainsGenericParameters)
				{
					Type definition = type.GetGenericTypeDefinition();
					if (definition == typeof(ManagerSingleton<>) || definition == typeof(UnityService<>) || definition == typeof(Singleton<>)) return type;
				}
			}
			return null;
		}

		/// <summary>Typed lines for the program's input, with steps of the test's own between them.</summary>
		private sealed class Lines : TextReader
		{
			private readonly Queue<object> _items = new Queue<object>();

			public Lines(object[] items)
			{
				foreach (object item in items)
				{
					foreach (object line in item is string text ? text.Split('\n', StringSplitOptions.RemoveEmptyEntries) : new[] { item })
					{
						_items.Enqueue(line);
					}
				}
			}

			public override string ReadLine()
			{
				while (_items.Count > 0 && _items.Peek() is Action step)
				{
					_items.Dequeue();
					step();
				}
				object item = _items.Count > 0 ? _items.Dequeue() : null;
				return item is Func<string> line ? line() : (string)item;
			}
		}
	}
}
