// Stand-in for UnityEngine.RPCMode (engine, legacy networking): who receives an RPC.
namespace UnityEngine
{
    public enum RPCMode
    {
        Server = 0,
        Others = 1,
        All = 2,
        OthersBuffered = 5,
        AllBuffered = 6
    }
}
