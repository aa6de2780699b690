namespace Game.Networking 
{
	using UnityEngine;

	// Instantatiated when we start the matchmaking service on the Server
	// Derived from Game.Networking.Connection
	//
	// manages a connection to the matchmaking proxy for a single user	
	public class Matching : Connection
	{
		//
		// public Matching
		//
		public Matching(uint userIndex, uint minSr, uint maxSr, int gameVersion, int rosterVersion)
		{
			
		}
		
	    public override bool IsIdle()
	    { 
			return true;
	    }
	};
}
