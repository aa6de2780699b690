// Stand-in for UnityEngine.Network (engine, legacy networking). The machine is offline and no other peer
// exists: the program is neither server nor client until the code starts a session.
//   InitializeServer: the program is the server, and on the next frame every live script gets
//                     OnServerInitialized, as the engine broadcasts network messages.
//   Connect:          no server answers: on the next frame every live script gets OnFailedToConnect.
//   Disconnect:       a running session ends: on the next frame OnDisconnectedFromServer.
//   Instantiate:      instantiates locally, gives the clone's NetworkViews new ids and sends it
//                     OnNetworkInstantiate.
// RPCs (NetworkView.RPC) run locally for the modes that include this peer and reach no one else.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Network
    {
        private static NetworkPeerType s_PeerType = NetworkPeerType.Disconnected;
        private static int s_Port;
        private static int s_NextViewId = 1;
        private static readonly HashSet<int> s_DisabledGroups = new HashSet<int>();

        static Network()
        {
            // A new run of the engine (EngineLoop.Reset) starts with no session.
            EngineLoop.Resetting += () =>
            {
                s_PeerType = NetworkPeerType.Disconnected;
                s_Port = 0;
                s_DisabledGroups.Clear();
            };
        }

        /// <summary>Sends a network message to every live script on the frame after it happened.</summary>
        private sealed class PendingMessage : AsyncOperation
        {
            private readonly string m_Message;
            private readonly object m_Value;
            private readonly bool m_HasValue;

            internal PendingMessage(string message, object value, bool hasValue)
            {
                m_Message = message;
                m_Value = value;
                m_HasValue = hasValue;
            }

            protected internal override void Tick()
            {
                Complete();
                if (m_HasValue) EngineLoop.SendToAll(m_Message, m_Value);
                else EngineLoop.SendToAll(m_Message);
            }
        }

        public static NetworkPeerType peerType => s_PeerType;

        public static bool isServer => s_PeerType == NetworkPeerType.Server;

        public static bool isClient => s_PeerType == NetworkPeerType.Client;

        /// <summary>This program: index 0 in a session it serves, -1 otherwise.</summary>
        public static NetworkPlayer player => new NetworkPlayer(s_PeerType == NetworkPeerType.Server ? 0 : -1, s_Port);

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (s_PeerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            s_PeerType = NetworkPeerType.Server;
            s_Port = listenPort;
            new PendingMessage("OnServerInitialized", null, false);
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            if (s_PeerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            new PendingMessage("OnFailedToConnect", NetworkConnectionError.ConnectionFailed, true);
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect() => Disconnect(200);

        public static void Disconnect(int timeout)
        {
            if (s_PeerType != NetworkPeerType.Server && s_PeerType != NetworkPeerType.Client) return;
            s_PeerType = NetworkPeerType.Disconnected;
            new PendingMessage("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true);
        }

        public static NetworkViewID AllocateViewID() => new NetworkViewID(s_NextViewId++);

        /// <summary>Held only: no message is ever sent to a peer.</summary>
        public static void SetSendingEnabled(int group, bool enabled)
        {
            if (enabled) s_DisabledGroups.Remove(group);
            else s_DisabledGroups.Add(group);
        }

        /// <summary>No RPC is buffered for another peer, so there is none to remove.</summary>
        public static void RemoveRPCs(NetworkPlayer player) { }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            Object clone = Object.Instantiate(prefab, position, rotation);
            GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
            if (go != null)
            {
                NetworkView first = null;
                foreach (NetworkView view in go.GetComponentsInChildren<NetworkView>(true))
                {
                    view.viewID = AllocateViewID();
                    view.group = group;
                    if (first == null) first = view;
                }
                NetworkMessageInfo info = new NetworkMessageInfo(Time.realtimeSinceStartup, player, first);
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) EngineLoop.SendTo(t.gameObject, "OnNetworkInstantiate", info);
            }
            return clone;
        }

        public static void Destroy(GameObject gameObject)
        {
            if (gameObject != null) Object.Destroy(gameObject);
        }

        public static void Destroy(NetworkViewID viewID)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(NetworkView)))
                if (((NetworkView)o).viewID == viewID) Object.Destroy(((NetworkView)o).gameObject);
        }
    }
}
