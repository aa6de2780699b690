namespace Game.Networking 
{
	using UnityEngine;

	// spawned by the matchmaking service with a command line or spawn new process on Windows
	//
	// manages a connection to the console process
	public class Server : Connection
	{
		public bool IsTerminating;
		
		//
		// Server
		//
		public Server()
		{
		}
						
		//
		// public Init
		//
		public void Init(ushort unityPort, ushort proxyPort, uint userIndex, bool ranked, long sr, int gameVersion, int rosterVersion)
		{
			base.Init(unityPort, proxyPort, ranked);
			
			// The server allows 1 incoming connection, which suits a two-player match. The false
			// argument turns off NAT punchthrough.
			NetworkConnectionError err = Network.InitializeServer(1, unityPort, false);
			if (err != NetworkConnectionError.NoError)
			{
				Debug.LogError( "Network.InitializeServer failed. error = " + err);
			}			
		}
	};
}
