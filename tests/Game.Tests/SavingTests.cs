using System;
using System.IO;
using Game.SaveGame;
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
			using (PlayerRun run = new PlayerRun())
			{
				// The options job as typed: a swipe on the difficulty row, a drag of the music slider,
				// a tap that gives the control scheme row the focus and a key that steps it; back saves.
				string first = run.Run("Return", "Return", "tap Settings", "swipe CpuDifficultyStepper right", "drag Music Volume 0.9",
					"tap FieldingControlSchemeStepper", "RightArrow", "Backspace", (Action)(() =>
					{
						User user = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
						user.GameProgress.ConsoleAchievement.Achievements[0] = 3;
						user.SaveGameProgressData();
						// The screen settings, which no screen of this build sets, saved as the others.
						user.Options.GammaCorrectionValue = 0.8f;
						user.Options.WindowMode = eWindowMode.Windowed;
						user.Options.ResolutionSelection = 2;
						user.SaveOptionsData();
					}), "wait 5");
				Assert.True(File.Exists(Path.Combine(run.DataPath, "options")), first + run.GameLog);

				// The restart: the main menu (two presses of Return), then a tap on its Settings entry.
				string log = run.Run("Return\nReturn\ntap Settings\n") + run.GameLog;
				Assert.True(UIScreenFactory.OptionsViewInstance != null, log);
				Options options = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options;
				Assert.DoesNotContain("corrupted", log);
				Assert.DoesNotContain("ERROR HAPPENED WHILE LOADING FILE", log);
				Assert.Equal(eAiDifficulty.Hard, options.CpuDifficulty);
				Assert.Equal((int)eAiDifficulty.Hard, ManagerSingleton<BallGameModel>.Instance.DifficultyContext.Difficulty);
				Assert.Equal(0.9f, options.MusicVolumeValue, 3);
				Assert.Equal(eFielderControlScheme.Modern, options.FieldingControlScheme);
				Assert.Equal(new object[] { 0.8f, eWindowMode.Windowed, 2 }, new object[] { options.GammaCorrectionValue, options.WindowMode, options.ResolutionSelection });
				Assert.Equal("HARD", UIScreenFactory.OptionsViewInstance.MenuVariables.CpuDifficultyStepper.DataField.text);
				Assert.Equal(3, ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ConsoleAchievement.Achievements[0]);
			}
		}

		/// <summary>
		/// With a tutorial seen (its key stored in the PlayerPrefs), the Settings screen entered the
		/// first time from the main menu offers to reset the tutorials.
		/// </summary>
		[Fact]
		public void TheSettingsOfferTheTutorialsResetOnTheFirstVisitOnceATutorialWasSeen()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string log = run.Run("Return\nReturn\n",
					(Action)(() => UnityEngine.PlayerPrefs.SetInt("tutotial_BatterMobileHardcoreiPadController", 1)), "tap Settings\nshow\n");

				// The reset button takes touches (a disabled one is no touch target).
				Assert.Contains("  " + UILocalization.kResetOnboarding + "  (BootManager/UI Root/UIPopupLayer/M_OptionsPrefab(Clone)/ResetOnboardingButton)\n", log);
			}
		}

		/// <summary>
		/// The game picks its text table from the device's language as it starts.
		/// </summary>
		[Fact]
		public void TheDeviceLanguageChoosesTheTextsFromTheStart()
		{
			using (PlayerRun run = new PlayerRun("--language", "french"))
			{
				// The start menu's screen shown, then the main menu reached.
				string log = run.Run("show\nReturn\nReturn\n");
				Assert.Contains("StartButtonLabel: Commencer", log);
				Assert.Contains("Label: Réglages", run.Screen.Describe());
			}
		}
	}
}
