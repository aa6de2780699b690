namespace Game
{
    /// <summary>
    /// Base for the per-frame controllers on the offense side of a play, made by ControllerFactory
    /// for the offense device. The runner commands themselves are read by RunnerDispatcher and
    /// carried out by each runner's RunnerController, so the base Execute does nothing.
    /// </summary>
    public class RunnerDispatcherController : Controller
    {
        public RunnerDispatcherController()
        {
        }

        public virtual void Execute(float deltaTime)
        {
        }
    }

    /// <summary>
    /// Offense played by the AI: each runner's AI controller decides.
    /// </summary>
    public class AiRunnerDispatcherController : RunnerDispatcherController
    {
        public AiRunnerDispatcherController()
        {
        }
    }

    /// <summary>
    /// Offense played on the other peer: its decisions arrive through the network.
    /// </summary>
    public class NetworkRunnerDispatcherController : RunnerDispatcherController
    {
        public NetworkRunnerDispatcherController()
        {
        }
    }

    /// <summary>
    /// Offense played by a local user on the given device.
    /// </summary>
    public class UserRunnerDispatcherController : RunnerDispatcherController
    {
        public UserRunnerDispatcherController(GameFramework.Device device)
            : base()
        {
            _device = device;
        }

        private readonly GameFramework.Device _device;
    }
}
