/*
 * An async task created in the active state that stays pending until other code calls
 * RosterUpdateEnded, which marks it done.
 */
using GFAsyncLib;

namespace Game
{
	public class WaitForRosterUpdateTask : GFAsyncTask
	{
		public enum PendingAction
		{
		    NoAction,
		    SignedOut,
		    SignedOutInternet,
		    OnInviteAccept,
		    OnPlayerConnected,
		    OnFailedToConnect,
		    OnConnectedToSomeone,
		    Disconnection,
		    ReceivedMessage
		}

        public WaitForRosterUpdateTask( GFAsyncTaskMgr asyncTaskMgr ) : base( asyncTaskMgr, GFAsyncTask.Status.eActive ) { }

		public void RosterUpdateEnded()
		{
			SetDone();
		}
	}
}
