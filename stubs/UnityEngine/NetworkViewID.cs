// Stand-in for UnityEngine.NetworkViewID (engine, legacy networking): the id of a NetworkView in a
// session, handed out by Network.AllocateViewID. Offline every id is this program's own.
namespace UnityEngine
{
    public struct NetworkViewID
    {
        internal readonly int m_Id;

        internal NetworkViewID(int id)
        {
            m_Id = id;
        }

        public static NetworkViewID unassigned => default(NetworkViewID);

        public bool isMine => true;

        public NetworkPlayer owner => Network.player;

        public static bool operator ==(NetworkViewID a, NetworkViewID b) => a.m_Id == b.m_Id;

        public static bool operator !=(NetworkViewID a, NetworkViewID b) => a.m_Id != b.m_Id;

        public override bool Equals(object other) => other is NetworkViewID v && v.m_Id == m_Id;

        public override int GetHashCode() => m_Id;

        public override string ToString() => "AllocatedID: " + m_Id;
    }
}
