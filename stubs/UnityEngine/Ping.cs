// Stand-in for UnityEngine.Ping (engine): a ping to an address. The machine is offline: the loopback
// address answers at once (time 0); any other never answers (isDone stays false, time -1).
namespace UnityEngine
{
    public sealed class Ping
    {
        public Ping(string address)
        {
            ip = address ?? "";
            isDone = ip == "127.0.0.1" || ip == "::1" || ip == "localhost";
            time = isDone ? 0 : -1;
        }

        public string ip { get; }

        public bool isDone { get; }

        public int time { get; }
    }
}
