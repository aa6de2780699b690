// Stand-in for UnityEngine.NetworkDisconnection (engine, legacy networking): why a session ended.
namespace UnityEngine
{
    public enum NetworkDisconnection
    {
        Disconnected = 19,
        LostConnection = 20
    }
}
