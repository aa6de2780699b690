// Stand-in for UnityEngine.NetworkPeerType (engine, legacy networking): what this program is in a session.
namespace UnityEngine
{
    public enum NetworkPeerType
    {
        Disconnected = 0,
        Server = 1,
        Client = 2,
        Connecting = 3
    }
}
