// Stand-in for UnityEngine.NetworkMessageInfo (engine, legacy networking): who sent a network message,
// when, and through which view. Offline the sender is always this program.
namespace UnityEngine
{
    public struct NetworkMessageInfo
    {
        internal NetworkMessageInfo(double timestamp, NetworkPlayer sender, NetworkView view)
        {
            this.timestamp = timestamp;
            this.sender = sender;
            networkView = view;
        }

        public double timestamp { get; }

        public NetworkPlayer sender { get; }

        public NetworkView networkView { get; }
    }
}
