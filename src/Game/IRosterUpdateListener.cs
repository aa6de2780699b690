/*
 * Roster update hooks: a permission request answered through a bool callback, and a notice when a
 * download starts.
 */
namespace Game
{
	public interface IRosterUpdateListener
	{
		void AskPermissionRosterUpdate(eRosterUpdateReason reason, System.Action<bool> userResponseCallback);

		void OnRosterDownloadStart(DownloadFileTask downloadTask);
	}
}
