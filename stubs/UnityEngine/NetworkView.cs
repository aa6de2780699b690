// Stand-in for UnityEngine.NetworkView (engine, legacy networking): a component through which scripts
// send RPCs. Offline it is always this program's own (isMine). RPC runs the [RPC] method of that name on
// the scripts of this object, at once, for the modes that include this peer (All, AllBuffered, and
// Server while this program is the server); Others and OthersBuffered reach no one.
using System;
using System.Reflection;

namespace UnityEngine
{
    public sealed class NetworkView : Behaviour
    {
        public NetworkViewID viewID { get; set; }

        public int group { get; set; }

        public bool isMine => true;

        public NetworkPlayer owner => Network.player;

        public Component observed { get; set; }

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
            if (here) Invoke(name, args ?? new object[0]);
        }

        private void Invoke(string name, object[] args)
        {
            NetworkMessageInfo info = new NetworkMessageInfo(Time.realtimeSinceStartup, Network.player, this);
            bool found = false;
            foreach (MonoBehaviour script in gameObject.GetComponents<MonoBehaviour>())
            {
                for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.GetCustomAttribute<RPC>() == null) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        object[] callArgs;
                        if (ps.Length == args.Length) callArgs = args;
                        else if (ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo))
                        {
                            callArgs = new object[ps.Length];
                            Array.Copy(args, callArgs, args.Length);
                            callArgs[args.Length] = info;
                        }
                        else continue;
                        found = true;
                        try { m.Invoke(script, callArgs); }
                        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                    }
                }
            }
            if (!found)
                Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
        }
    }
}
