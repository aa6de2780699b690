using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Game.SaveGame;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The saves as the start program runs them: the options a user changes in the settings screen
	/// and the game progress (with its achievement counts) are written to their files and read
	/// back, without error, by the next start; the texts are those of the device's language.
	/// </summary>
	[Collection("Engine")]
	public class SavingTests
	{
		[Fact]
		public void OptionsChangedInTheSettingsScreenAreKeptAcrossARestart()
		{
			string dataPath = Path.Combine(Path.GetTempPath(), "saving-test-" + Guid.NewGuid().ToString("N"));
			StringWriter firstLog = new StringWriter(), secondLog = new StringWriter();
			TextWriter console = Console.Out;
			try
			{
				// The options job as typed: a swipe on the difficulty row, a drag of the music slider,
				// a tap that gives the control scheme row the focus and a key that steps it; back saves.
				ForgetProcessStatics();
				Console.SetOut(firstLog);
				Lines job = new Lines("Return", "Return", "tap Settings", "swipe CpuDifficultyStepper right", "drag Music Volume 0.9",
					"tap FieldingControlSchemeStepper", "RightArrow", "Backspace", (Action)(() =>
					{
						User user = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
						user.GameProgress.ConsoleAchievement.Achievements[0] = 3;
						user.SaveGameProgressData();
					}), "wait 5");
				Assert.Equal(0, Program.Run(new[] { "--data-path", dataPath }, job, firstLog));
				Assert.True(File.Exists(Path.Combine(dataPath, "options")), firstLog.ToString());

				PlayerSession second = ToSettings(dataPath, secondLog);
				string log = secondLog.ToString();
				Options options = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options;
				Assert.DoesNotContain("corrupted", log);
				Assert.DoesNotContain("ERROR HAPPENED WHILE LOADING FILE", log);
				Assert.Equal(eAiDifficulty.Hard, options.CpuDifficulty);
				Assert.Equal((int)eAiDifficulty.Hard, ManagerSingleton<BallGameModel>.Instance.DifficultyContext.Difficulty);
				Assert.Equal(0.9f, options.MusicVolumeValue, 3);
				Assert.Equal(eFielderControlScheme.Modern, options.FieldingControlScheme);
				Assert.Equal("HARD", UIScreenFactory.OptionsViewInstance.MenuVariables.CpuDifficultyStepper.DataField.text);
				Assert.Equal(3, ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ConsoleAchievement.Achievements[0]);
				second.Stop();
			}
			finally
			{
				Console.SetOut(console);
				ForgetProcessStatics();
				EngineLoop.Reset();
				SceneManager.Reset();
				Resources.AssetsRoot = null;
				if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
			}
		}

		/// <summary>
		/// The game picks its text table from the device's language as it starts.
		/// </summary>
		[Fact]
		public void TheDeviceLanguageChoosesTheTextsFromTheStart()
		{
			string dataPath = Path.Combine(Path.GetTempPath(), "language-test-" + Guid.NewGuid().ToString("N"));
			try
			{
				ForgetProcessStatics();
				PlayerOptions options = PlayerOptions.Parse(new[] { "--data-path", dataPath, "--language", "french" }, name => null, out string error);
				Assert.Null(error);
				PlayerSession session = new PlayerSession(options, TextWriter.Null);
				session.Start();
				Assert.Contains("StartButtonLabel: Commencer", session.Screen.Describe());
				session.Execute("Return");
				session.Execute("Return");
				Assert.Contains("Label: Réglages", session.Screen.Describe());
				session.Stop();
			}
			finally
			{
				ForgetProcessStatics();
				Application.SetSystemLanguage(SystemLanguage.English);
				EngineLoop.Reset();
				SceneManager.Reset();
				Resources.AssetsRoot = null;
				if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
			}
		}

		/// <summary>Typed lines for the program's input, with steps of the test's own run between them.</summary>
		private sealed class Lines : TextReader
		{
			private readonly Queue<object> _items;

			public Lines(params object[] items)
			{
				_items = new Queue<object>(items);
			}

			public override string ReadLine()
			{
				while (_items.Count > 0 && _items.Peek() is Action step)
				{
					_items.Dequeue();
					step();
				}
				return _items.Count > 0 ? (string)_items.Dequeue() : null;
			}
		}

		/// <summary>A start to the main menu (two presses of Return), then a tap on its Settings entry.</summary>
		private static PlayerSession ToSettings(string dataPath, StringWriter log)
		{
			ForgetProcessStatics();
			PlayerOptions options = PlayerOptions.Parse(new[] { "--data-path", dataPath }, name => null, out string error);
			Assert.Null(error);
			PlayerSession session = new PlayerSession(options, log);
			// What the game logs (Debug) comes out on the console.
			Console.SetOut(log);
			session.Start();
			session.Execute("Return");
			session.Execute("Return");
			session.Execute("tap Settings");
			Assert.True(UIScreenFactory.OptionsViewInstance != null, log.ToString());
			return session;
		}

		/// <summary>
		/// The plain statics that a process makes once and that hold objects of the last start (the
		/// level loader service, the screen manager, the input tables whose first build makes the
		/// input feeder): a second start in the same process needs new ones.
		/// </summary>
		private static void ForgetProcessStatics()
		{
			const BindingFlags kStatic = BindingFlags.Static | BindingFlags.NonPublic;
			typeof(UnityService<LevelLoader>).GetField("_instance", kStatic).SetValue(null, null);
			typeof(UIScreenViewMgr).GetField("instance", kStatic).SetValue(null, null);
			typeof(AutomationManager).GetField("s_instance", kStatic).SetValue(null, null);
			typeof(InputUtils).GetField("_inputs", kStatic).SetValue(null, null);
		}
	}
}
