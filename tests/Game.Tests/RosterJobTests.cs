using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rosters job as the start program runs it: a player swap in the manage-rosters screen,
	/// saved as a new roster set, is the active roster after a restart; and the archive check the
	/// boot roster check runs on a local roster file.
	/// </summary>
	[Collection("Engine")]
	public class RosterJobTests
	{
		private const string kLineupName = "LineupListContainer/RosterRow/PlayerName: ";

		[Fact]
		public void ARosterChangedInManageRostersIsKeptAfterARestart()
		{
			using (PlayerRun run = new PlayerRun())
			{
				// The first batter swapped with the third (select, down, select), saved on the way
				// back as a new roster set.
				string first = run.Run("Return\nReturn\ntap Manage Rosters\nshow\nReturn\nDownArrow\nReturn\nBackspace\ntap Yes\ntap New Roster\ntap Select\ntap Yes\n");
				Assert.Contains("[GameFlow] eManageRosterListSaveContext\n", first);
				Assert.Equal("eXblaMainMenuContext", run.Screen.GameFlowContext);
				List<string> before = LineupNames(first);

				List<string> after = LineupNames(run.Run("Return\nReturn\ntap Manage Rosters\nshow\n"));
				Assert.Equal(9, before.Count);
				Assert.Equal(new[] { before[2], before[1], before[0] }, after.Take(3));
				Assert.Equal(before.Skip(3), after.Skip(3));
			}
		}

		/// <summary>
		/// A damaged header whose file count is huge or negative is an invalid header, as a too short
		/// one is (the size of its file table overflowed, passed the bound and the hash then read past
		/// the buffer); a sound one-file header is an archive.
		/// </summary>
		[Fact]
		public void ArchiveHeadersWithADamagedFileCountAreInvalid()
		{
			foreach (int count in new[] { int.MaxValue, -1, 2 })
			{
				byte[] buffer = new byte[Archive.GetHeaderSize(1)];
				BitConverter.GetBytes(count).CopyTo(buffer, Archive.kFileCountOffset);
				Assert.Equal(Archive.ErrorCode.InvalidHeader, Archive.Create(buffer, 0, buffer.Length, out Archive damaged));
				Assert.Null(damaged);
			}

			byte[] sound = new byte[Archive.GetHeaderSize(1)];
			BitConverter.GetBytes(1).CopyTo(sound, Archive.kFileCountOffset);
			BitConverter.GetBytes(GameFramework.Hash.Jenkins96.ComputeHash(sound, 4, sound.Length - 4)).CopyTo(sound, 0);
			Assert.Equal(Archive.ErrorCode.Success, Archive.Create(sound, 0, sound.Length, out Archive archive));
			Assert.Equal(1, archive.FileCount);
		}

		/// <summary>
		/// The boot's read of the local roster file fills the roster work buffer it hands the reader.
		/// </summary>
		[Fact]
		public void TheLocalRosterReadFillsTheRosterWorkBuffer()
		{
			UnityEngine.EngineLoop.Reset();
			string folder = Path.Combine(Path.GetTempPath(), "roster-job-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			UnityEngine.Application.SetPersistentDataPath(folder);
			byte[] bytes = { 7, 1, 2, 3, 5 };
			File.WriteAllBytes(Path.Combine(folder, RosterUpdateTask.kRosterFileName), bytes);
			GameFramework.GlobalStorage.ReadResult read = null;
			LoadLocalRosterTask task = new LoadLocalRosterTask(0, result => read = result);

			for (int frame = 0; frame < 20 && read == null; frame++)
			{
				task.Execute(0f);
			}

			Assert.True(read.Suceeded);
			Assert.Equal(bytes, RosterWorkBuffer.Buffer.Take(bytes.Length));
			Directory.Delete(folder, true);
		}

		/// <summary>The batting order of the first lineup the output showed.</summary>
		internal static List<string> LineupNames(string output)
		{
			string shown = output.Substring(output.IndexOf("-- screen", StringComparison.Ordinal));
			return shown.Split('\n').TakeWhile(line => !line.StartsWith("[player] ended", StringComparison.Ordinal))
				.Where(line => line.Contains(kLineupName)).Select(line => line.Substring(line.IndexOf(kLineupName, StringComparison.Ordinal) + kLineupName.Length)).Take(9).ToList();
		}
	}
}
