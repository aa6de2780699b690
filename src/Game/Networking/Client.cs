namespace Game.Networking 
{
	using UnityEngine;

	// This class should be what is received by our proxy service from the Server
	// It should not include anything the Server already knows such as user index or match timer
	public class Client : Connection
	{
		
		//
		// public Client
		//
		public Client() 
		{
		}
			
		//
		// public Init
		//
		public void Init(ushort unityPort, ushort proxyPort, uint userIndex, bool ranked, int gameVersion, int rosterVersion)
		{
			base.Init(unityPort, proxyPort, ranked);
			
			// The client always connects to the local machine on unityPort. Other Init arguments
			// are not used here.
			Network.Connect("localhost", unityPort);
		}
		
	};
}
