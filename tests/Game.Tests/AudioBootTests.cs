using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The boot and the menus' audio, from the start program's own start: the logos context plays
	/// the boot videos, the menus' music and sounds reach the audio controller (which logs each
	/// play and each category volume the code sets), and a key pressed during the boot screens
	/// throws nothing.
	/// </summary>
	[Collection("Engine")]
	public class AudioBootTests
	{
		[Fact]
		public void BootVideosPlayAndTheMenusSoundsAndVolumesReachTheAudioController()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run("Return", "wait 100", "Return", "tap Settings", "drag Music Volume 0.5", "Backspace", "tap Play");

				string game = run.GameLog.Replace("\r\n", "\n");
				Assert.Matches(@"PlayFullScreenMovie: \S*/Videos/StudioLogo\.mp4\nPlayback finished!\n(.*\n)*PlayFullScreenMovie: \S*/Videos/GameLogo\.mp4\nPlayback finished!\n", game);
				foreach (string play in new[] { "PlayMusic mu_theme (Music)", "Play ui_startmenu (UI)", "Play ui_open (UI)", "Play ui_volume (UI)",
					"Volume Music 0.5", "Play ui_unpause (UI)", "PlayMusic mu_menus (Music)" })
				{
					Assert.Contains("[AudioController] " + play + "\n", game);
				}
			}
		}

		[Fact]
		public void AKeyDuringTheBootScreensThrowsNothing()
		{
			using (PlayerRun run = new PlayerRun("--boot-frames", "5"))
			{
				string log = run.Run("wait 50", "Return", "wait 30", "Return", "wait 100");

				Assert.Contains("[GameFlow] eStartMenuContext", log);
				Assert.DoesNotContain("NullReferenceException", run.GameLog + log);
			}
		}
	}
}
