// Stand-in for UnityEngine.NetworkPlayer (engine, legacy networking): a peer of a session. Offline the
// only one is this program itself (index 0 as the server, -1 before any session), on the local address.
namespace UnityEngine
{
    public struct NetworkPlayer
    {
        internal readonly int m_Index;

        internal NetworkPlayer(int index, int port)
        {
            m_Index = index;
            this.port = port;
        }

        public string ipAddress => "127.0.0.1";

        public int port { get; }

        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.m_Index == b.m_Index;

        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.m_Index != b.m_Index;

        public override bool Equals(object other) => other is NetworkPlayer p && p.m_Index == m_Index;

        public override int GetHashCode() => m_Index;

        public override string ToString() => m_Index.ToString();
    }
}
