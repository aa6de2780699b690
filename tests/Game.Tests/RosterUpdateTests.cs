using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Roster updates downloaded from the roster server's stand-in (stubs/RosterServer), started here
	/// on a free port of this machine that the game's RosterServerAddress setting is pointed at, with
	/// the device on a local network (--network lan).
	/// </summary>
	[Collection("Engine")]
	public class RosterUpdateTests
	{
		private const string kPopup = "GenericPopupPrefab(Clone)/PopupDescription: ";

		/// <summary>
		/// Settings, Roster Updates: the update is downloaded, validated and applied (the success
		/// popup, then the roster list, where the downloaded roster is loaded); Manage Rosters shows
		/// its trade (the Knights' second baseman). A restart keeps it, and the boot's roster check
		/// fetches the version file only: nothing newer.
		/// </summary>
		[Fact]
		public void AnUpdateFromTheServerIsAppliedAndKeptAfterARestart()
		{
			StringWriter requests = new StringWriter();
			using (RosterServer.RosterServer server = Start(false, TextWriter.Synchronized(requests)))
			using (PlayerRun run = new PlayerRun("--network", "lan"))
			{
				string first = run.Run(PointAt(server), "Return\ntap OK\ntap No\ntap Settings\ntap Roster Updates\ntap Yes\nshow\ntap OK\ntap Downloaded Roster\ntap Load\ntap Manage Rosters\nshow\n");
				Assert.Contains(kPopup + "Roster ", first);
				Assert.Contains(" was downloaded. Choose the roster to use.\n", first);
				Assert.Equal("I. Aldorf", RosterJobTests.LineupNames(first.Substring(first.IndexOf("[GameFlow] eManageGlobalRostersContext", StringComparison.Ordinal)))[0]);
				Assert.True(File.Exists(Path.Combine(run.DataPath, RosterUpdateTask.kRosterFileName)));

				string before = requests.ToString();
				string second = run.Run(PointAt(server), "Return\ntap OK\ntap Manage Rosters\nshow\n");
				Assert.DoesNotContain(kPopup, second);
				Assert.Equal("I. Aldorf", RosterJobTests.LineupNames(second)[0]);
				Assert.Equal("[roster-server] GET " + RosterServer.RosterServer.ServerFolder + RosterUpdateTask.kVersionFileName + " 200\n",
					requests.ToString().Substring(before.Length).Replace("\r\n", "\n"));
			}
		}

		/// <summary>
		/// An archive whose file hash is wrong is refused by the validation: the boot's roster check
		/// reports the invalid roster file, shows the failure popup and writes nothing. The server is held
		/// back after its first answer, so the archive comes later than the start program's settle frames:
		/// the line typed after "tap Yes" is taken only once the download, and the popup without a button
		/// that shows while it runs, have ended.
		/// </summary>
		[Fact]
		public void ADamagedArchiveIsRefused()
		{
			var results = new List<(eRosterUpdateResult, eRosterUpdateError)>();
			RosterUpdateTask.OnRosterResultHandler record = (result, error, valid, device, version, forced) => results.Add((result, error));
			using (RosterServer.RosterServer server = Start(true, new HeldBack()))
			using (PlayerRun run = new PlayerRun("--network", "lan"))
			{
				string output;
				try
				{
					output = run.Run(PointAt(server), (Action)(() => RosterUpdateTask.OnResult += record), "Return\ntap OK\ntap Yes\nshow\n");
				}
				finally
				{
					RosterUpdateTask.OnResult -= record;
				}
				Assert.Equal(new[] { (eRosterUpdateResult.Error, eRosterUpdateError.RosterFileInvalid) }, results);
				Assert.Contains(kPopup + "The roster update failed. Check your connection and try again.\n", output);
				Assert.False(File.Exists(Path.Combine(run.DataPath, RosterUpdateTask.kRosterFileName)));
			}
		}

		/// <summary>
		/// The server has the version file but not the archive (not found): the boot's roster check
		/// reports the failed download and shows the failure popup instead of waiting for it.
		/// </summary>
		[Fact]
		public void AMissingArchiveEndsTheCheckWithTheFailurePopup()
		{
			var results = new List<(eRosterUpdateResult, eRosterUpdateError)>();
			RosterUpdateTask.OnRosterResultHandler record = (result, error, valid, device, version, forced) => results.Add((result, error));
			using (RosterServer.RosterServer server = Start(false, null))
			using (PlayerRun run = new PlayerRun("--network", "lan"))
			{
				Reflect.Get<Dictionary<string, byte[]>>(server, "_files").Remove(RosterServer.RosterServer.ServerFolder + RosterUpdateTask.kRosterFileName);
				string output;
				try
				{
					output = run.Run(PointAt(server), (Action)(() => RosterUpdateTask.OnResult += record), "Return\ntap OK\ntap Yes\nshow\n");
				}
				finally
				{
					RosterUpdateTask.OnResult -= record;
				}
				Assert.Equal(new[] { (eRosterUpdateResult.Error, eRosterUpdateError.RosterFileDownloadFailed) }, results);
				Assert.Contains(kPopup + "The roster update failed. Check your connection and try again.\n", output);
			}
		}

		/// <summary>A server log that holds the server back for 3 s on its first line (after its first answer).</summary>
		private sealed class HeldBack : StringWriter
		{
			private int _lines;

			public override void WriteLine(string value)
			{
				if (_lines++ == 0) Thread.Sleep(3000);
			}
		}

		private static RosterServer.RosterServer Start(bool damaged, TextWriter log)
		{
			return new RosterServer.RosterServer(Path.Combine(AppContext.BaseDirectory, "Roster"), 0, damaged, log);
		}

		/// <summary>A step that points the game's RosterServerAddress setting at the server.</summary>
		private static Action PointAt(RosterServer.RosterServer server)
		{
			return () => GlobalData.Instance.RosterUpdateSettings.RosterServerAddress = "localhost:" + server.Port;
		}
	}
}
