/*
 * Static factory that picks a controller class from the input Device. Device.Ai always gets the AI
 * variant. Any other device gets the network variant when the controlled object is a network
 * observer, and the user variant otherwise. Fielder and runner controllers are the exception: each
 * uses one class and receives the device, or a derived flag, as a constructor argument.
 */
using GameFramework;

namespace Game
{
	public class ControllerFactory
	{

		public ControllerFactory()
		{
		}
		
		/// <summary>
		/// The Baseball is only inspected for the non-AI case, to choose between the network and
		/// user ball controllers.
		/// </summary>
		public static BallController CreateBallController( Baseball obj, Device device )
		{
			BallController baseballController;
			switch(device)
            {
                case Device.Ai:
                    baseballController = new AiBallController();
                    break;
                default:
                    if(obj.IsNetworkObserver)
                    {
                        baseballController = new NetworkBallController();
                    }
                    else
                    {
                        baseballController = new UserBallController();
                    }
                    break;
            }
			return baseballController;
		}
		
		public static FielderController CreateFielderController( Fielder obj, Device device )
		{
			// The device is passed straight through, so FielderController must handle the AI, user
			// and network cases itself; no network check happens here.
			FielderController fielderController = new FielderController( obj, device );
			return fielderController;
		}

        public static PitcherController CreatePitcherController(Fielder obj, Device device)
        {
            PitcherController controller = null;
            switch (device)
            {
                case Device.Ai:
                    controller = new AiPitcherController(obj);
                    break;
                default:
                    if(obj.IsNetworkObserver)
                    {
                        controller = new NetworkPitcherController(obj);
                    }
                    else
                    {
                        controller = new UserPitcherController(obj);
                    }
                    break;
            }
            return controller;
        }
        
        public static BatterController CreateBatterController(Runner obj, Device device)
        {
            BatterController controller = null;
            switch (device)
            {
                case Device.Ai:
                    controller = new AiBatterController(obj);
                    break;
                default:
                    if (obj.IsNetworkObserver)
                    {
                        controller = new NetworkBatterController(obj);
                    }
                    else
                    {
                        controller = new UserBatterController(obj);
                    }
                    break;
            }
            return controller;
        }
		
		public static RunnerController CreateRunnerController( Runner obj, Device device )
		{
			// RunnerController receives true for every device except Device.Ai, and the
			// network-observer state is not consulted.
			RunnerController runnerController = new RunnerController( obj, !( device == Device.Ai ) );
			return runnerController;
		}
		
		public static FielderDispatcherController CreateFielderDispatcherController( FielderDispatcher obj, Device device )
		{
			FielderDispatcherController fielderDispatcherController = null;
			switch( device )
			{
			case Device.Ai:
				fielderDispatcherController = new AiFielderDispatcherController();
				break;
			default:
				if( obj.IsNetworkObserver )
				{
					// Network and user dispatcher controllers both receive the device, while the
					// AI one is built without it.
					fielderDispatcherController = new NetworkFielderDispatcherController( device );
				}
				else
				{
					fielderDispatcherController = new UserFielderDispatcherController( device );
				}
				break;
			}
			return fielderDispatcherController;
		}
		
		public static RunnerDispatcherController CreateRunnerDispatcherController( RunnerDispatcher obj, Device device )
		{
			RunnerDispatcherController runnerDispatcherController;
			switch( device )
			{
			case Device.Ai:
				runnerDispatcherController = new AiRunnerDispatcherController();
				break;
			default:
				if( obj.IsNetworkObserver )
				{
					// Unlike the user runner dispatcher controller, the network one is constructed
					// without the device.
					runnerDispatcherController = new NetworkRunnerDispatcherController();
				}
				else
				{
					runnerDispatcherController = new UserRunnerDispatcherController( device );
				}
				break;
			}
			return runnerDispatcherController;
		}	
	}
}
