namespace Game.Networking 
{
	using UnityEngine;

	// abstract base class representing a connection
	// Allows us to send connection packets in either direction with common functionality
	public abstract class Connection : System.IDisposable
	{
		//
		// public UnityPort
		//
		public ushort UnityPort
		{
			get;
			protected set;
		}
		
		//
		// public ProxyPort
		//
		public ushort ProxyPort
		{
			get;
			protected set;
		}
		
		//
		// Connection( )
		//
		public Connection( )
		{
		}	
		
		//
		// Init( ranked, gameVersion, rosterVersion )
		//	
		public virtual void Init(bool ranked, int gameVersion, int rosterVersion)
		{	
		}
		
		// shared init
		public void Init(ushort unityPort, ushort proxyPort, bool ranked)
		{
			UnityPort = unityPort;
			ProxyPort = proxyPort;
			Ranked = ranked;
		}
		
		//
		// Dispose ( )
		//
		public virtual void Dispose( )
		{	
			// Disposing any connection disconnects the whole Unity network session, not just this
			// object.
			Network.Disconnect();
		}
		
		//
		// Update ( )
		//
		public virtual void Update()
		{	
		}
		
		//
		// Start ( )
		//
		public virtual void Start()
		{	
		}
		
		//
		// End ( )
		//
		public virtual void End()
		{	
		}
		
		//
		// IsIdle ( )
		//
		public virtual bool IsIdle()
		{	
			return true;
		}
		
		//
		// public Ranked property (determines which state machine is run for the game)
		//
		public bool Ranked
		{
			get;
			protected set;
		}
	}
}
